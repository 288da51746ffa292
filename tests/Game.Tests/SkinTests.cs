/*
 * Checks skin selection. A manager restores the saved skin by name, falls back to the first skin
 * for an unknown name and announces each skin it sets through onSetSkin. A selector fills a
 * scroll-view carousel from the manager's skins, shows the skin nearest the scroll position and
 * sets it only if it is unlocked. Helpers build assets and keep objects inactive until wired, and
 * the manager is destroyed and rebuilt to check that a choice outlives it. Further checks cover
 * the end spacer's width and an item part that follows a target along x.
 */
using System.Collections.Generic;
using selsavio;
using SkinManager;
using UnityEngine.UI;
using Skins = SkinManager.SkinManager;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class SkinTests : GameTestBase
	{
		/// <summary>
		/// Builds a skin asset whose skin gets the internal name, the shown display name, the
		/// shared over-title "Skin" and its unlocked-at-start flag.
		/// </summary>
		static SkinAsset Asset(string name, string displayName, bool unlockedAtStart = true)
		{
			var asset = ScriptableObject.CreateInstance<SkinAsset>();
			var skin = asset.Skin;
			skin.name = name;
			// Serialized private fields, set as the asset's data would.
			Set(Set(Set(skin, "displayName", displayName), "overDisplayName", "Skin"), "unlockedAtStart", unlockedAtStart);
			return asset;
		}

		static Skins MakeManager(List<SkinAsset> assets, List<Skin> announced)
		{
			var go = new GameObject("Skins");
			// Activated only after the assets and the onSetSkin handler are set, so the skin
			// chosen on start is already recorded in announced.
			go.SetActive(false);
			var manager = go.AddComponent<Skins>();
			manager.skinAssets = assets;
			manager.onSetSkin += skin => announced.Add(skin);
			go.SetActive(true);
			return manager;
		}

		// The carousel as a scene holds it: a scroll view whose content holds the item template and the end spacer.
		static SkinSelector MakeSelector(Skins manager, bool displayLockedSkin)
		{
			// The root is left inactive, and callers activate it once the manager is ready.
			var root = new GameObject("Selector", typeof(RectTransform));
			root.SetActive(false);
			var selector = root.AddComponent<SkinSelector>();
			selector.skinManager = manager;
			selector.displayLockedSkin = displayLockedSkin;
			selector.scrollRect = Make<ScrollRect>("Scroll", root.transform);
			selector.title = Make<Text>("Title", root.transform);
			selector.overTitle = Make<Text>("OverTitle", root.transform);
			selector.controlNavigator = Make<gkControlNavigator_Control>("Carousel", root.transform);
			var content = new GameObject("Content", typeof(RectTransform));
			content.transform.SetParent(selector.scrollRect.transform, false);
			selector.scrollRect.content = (RectTransform)content.transform;

			var item = Make<SkinItem>("Item", content.transform);
			item.skinSelector = selector;
			item.objectAnimator = item.gameObject.AddComponent<Animator>();
			item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
			item.controlNavigator = item.gameObject.AddComponent<gkControlNavigator_Control>();
			// This item is the model the selector builds its per-skin items from.
			selector.skinItemModel = item;
			selector.endSpace = (RectTransform)new GameObject("End", typeof(RectTransform)).transform;
			selector.endSpace.SetParent(content.transform, false);
			return selector;
		}

		[Fact]
		public void J44_SkinsRestoreTheSavedChoiceAndTheCarouselSetsIt()
		{
			var assets = new List<SkinAsset> { Asset("red", "Red"), Asset("blue", "Blue", false), Asset("green", "Green") };
			var announced = new List<Skin>();
			var manager = MakeManager(assets, announced);
			manager.SetSkin(manager.GetSkinByName("green"));
			// Destroy takes effect at the end of the frame, so a frame runs before the next
			// manager is made.
			Object.Destroy(manager.gameObject);
			EngineHost.Frame();

			// A new run restores green and announces it.
			announced.Clear();
			// The rebuilt manager uses the same assets and reads back the choice saved by the
			// previous one.
			manager = MakeManager(assets, announced);
			var selector = MakeSelector(manager, true);
			selector.gameObject.SetActive(true);
			EngineHost.Frame();
			Assert.Equal("green", manager.CurrentSkin.name);
			// Green is announced once, even though the selector is activated after the manager.
			Assert.Equal(new[] { "green" }, announced.ConvertAll(s => s.name));

			// The carousel holds one item per skin, in order, before the end spacer, linked for navigation; it shows the current skin.
			var content = selector.scrollRect.content;
			// Three skin items plus the end spacer; blue is shown though locked because
			// displayLockedSkin is true.
			Assert.Equal(4, content.childCount);
			var items = new List<SkinItem>();
			for (int i = 0; i < 3; i++)
				items.Add(content.GetChild(i).GetComponent<SkinItem>());
			Assert.Equal(new[] { "red", "blue", "green" }, items.ConvertAll(s => s.Skin.name));
			Assert.Same(selector.endSpace, content.GetChild(3));
			Assert.Same(items[1].controlNavigator, items[0].controlNavigator.right);
			Assert.Same(items[1].controlNavigator, items[2].controlNavigator.left);
			Assert.Equal(3, selector.controlNavigator.children.Count);
			Assert.Same(items[2].controlNavigator, selector.controlNavigator.LastSelectedChildControl);
			// x = 1 is the right end, the third of three items, which is green.
			Assert.Equal(1f, selector.scrollRect.normalizedPosition.x);
			Assert.Equal("Green", selector.title.text);
			Assert.Equal("Skin", selector.overTitle.text);
			// The locked blue item is faded to alpha 0.5, while the unlocked red item stays fully
			// opaque.
			Assert.Equal(0.5f, items[1].canvasGroup.alpha);
			Assert.Equal(1f, items[0].canvasGroup.alpha);

			// Scrolling picks the nearest item; a locked skin cannot be chosen.
			selector.scrollRect.normalizedPosition = new Vector2(0.4f, 0f);
			Assert.Equal("Blue", selector.title.text);
			// The item nearest the scroll position gets speedMultiplicator 1, and the one left
			// behind gets -1.
			Assert.Equal(1f, items[1].objectAnimator.GetFloat("speedMultiplicator"));
			Assert.Equal(-1f, items[2].objectAnimator.GetFloat("speedMultiplicator"));
			// Blue is locked, so selecting returns false and the current skin stays green.
			Assert.False(selector.SelectCurrentSkin());
			Assert.Equal("green", manager.CurrentSkin.name);

			// The mover eases the scroll to the first item, where the player picks red: it is set, announced and saved.
			var mover = Make<SkinSelectorPositionMover>("Mover");
			mover.skinSelector = selector;
			mover.GoTo(0);
			// Two seconds lets the mover finish easing to position 0.
			EngineHost.RunFor(2f);
			Assert.Equal(0f, selector.scrollRect.normalizedPosition.x);
			Assert.Equal("Red", selector.title.text);
			Assert.True(selector.SelectCurrentSkin());
			Assert.Equal("red", manager.CurrentSkin.name);
			Assert.Equal("red", announced[announced.Count - 1].name);
			// Rebuilding again checks that red, set through the carousel, is what a new manager
			// restores.
			Object.Destroy(manager.gameObject);
			EngineHost.Frame();
			manager = MakeManager(assets, announced);
			EngineHost.Frame();
			Assert.Equal("red", manager.CurrentSkin.name);
		}

		[Fact]
		public void HiddenLockedSkinsShiftTheCarouselAndUnknownSavesFallBack()
		{
			// The manager reads its saved choice under this PlayerPrefs key, and gold matches none
			// of the assets.
			PlayerPrefs.SetString("SkinManager.SkinManagerCurrentSkinName", "gold");
			var assets = new List<SkinAsset> { Asset("blue", "Blue", false), Asset("red", "Red"), Asset("green", "Green") };
			var manager = MakeManager(assets, new List<Skin>());
			// With displayLockedSkin false, locked skins are hidden from the carousel.
			var selector = MakeSelector(manager, false);
			selector.gameObject.SetActive(true);
			EngineHost.Frame();

			// The saved name is no skin: the first skin is current, though locked and hidden; the first shown item is selected.
			Assert.Equal("blue", manager.CurrentSkin.name);
			Assert.Equal("Red", selector.title.text);
			var content = selector.scrollRect.content;
			// The locked blue item stays inactive, and display indices count only shown items, so
			// red is 0 and green is 1.
			Assert.False(content.GetChild(0).gameObject.activeSelf);
			Assert.Equal(0, content.GetChild(1).GetComponent<SkinItem>().SkinSelectorDisplayIndex);
			Assert.Equal(1, content.GetChild(2).GetComponent<SkinItem>().SkinSelectorDisplayIndex);
			// With two shown items, index 1 maps to scroll position 1 and index 0 to 0, so 0.8 is
			// nearest green.
			Assert.Equal(1f, selector.SkinItemDisplayIndexToScrollPosition(1));
			selector.scrollRect.normalizedPosition = new Vector2(0.8f, 0f);
			Assert.Equal("Green", selector.title.text);
		}

		[Fact]
		public void SpacersAndLockedItemsFollowTheirReferences()
		{
			var panel = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
			panel.sizeDelta = new Vector2(800f, 300f);
			var model = (RectTransform)new GameObject("Model", typeof(RectTransform)).transform;
			model.sizeDelta = new Vector2(200f, 200f);
			var go = new GameObject("Space");
			go.SetActive(false);
			var space = go.AddComponent<SkinSelectorExtremitySpace>();
			space.layoutElement = go.AddComponent<LayoutElement>();
			space.parentPanel = panel;
			space.skinItemModel = model;
			go.SetActive(true);
			// The spacer's minWidth is half of what the panel width leaves beside one item: (800 -
			// 200) / 2 = 300.
			Assert.Equal(300f, space.layoutElement.minWidth);
			panel.sizeDelta = new Vector2(1000f, 300f);
			// After a frame, a 1000-wide panel gives (1000 - 200) / 2 = 400, so the width follows
			// the panel as it changes.
			EngineHost.Frame();
			Assert.Equal(400f, space.layoutElement.minWidth);

			// An item's part kept halfway between its place and a target, along x only.
			var item = new GameObject("Item");
			item.transform.position = new Vector3(10f, 0f, 0f);
			var target = new GameObject("Target").transform;
			target.position = new Vector3(110f, 50f, 0f);
			var partGo = new GameObject("Part");
			partGo.SetActive(false);
			partGo.transform.SetParent(item.transform, false);
			partGo.transform.localPosition = new Vector3(0f, 5f, 0f);
			var lockPart = partGo.AddComponent<SkinItemPositionLock>();
			lockPart.percent = 0.5f;
			lockPart.target = target;
			partGo.SetActive(true);
			// The item is at x 10 and the target at 110, so half the gap puts the part at world x
			// 60, which is local x 50; local y 5 is kept.
			Assert.Equal(new Vector3(50f, 5f, 0f), partGo.transform.localPosition);
			target.position = new Vector3(210f, 50f, 0f);
			EngineHost.Frame();
			// With the target at 210 the gap is 200, so after a frame the part sits at half of it,
			// local x 100.
			Assert.Equal(new Vector3(100f, 5f, 0f), partGo.transform.localPosition);
		}
	}
}
