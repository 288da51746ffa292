using System.Linq;
using LorsaDex;
using Player;
using selsavio;
using UniLocalisation;
using UniSceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class InterludeTests : GameTestBase
	{
		// What one state's child of the interlude screen holds.
		class Look
		{
			public Image background;
			public Text skinnedText, title, text, launchText, chapterTitle;
			public Light light;
			public ActivationSelector type;
			public Animator animator;
		}

		readonly InterludeSkinAsset launchDefault = Skin("LaunchDefault", Color.white, 0);
		readonly InterludeSkinAsset openingDefault = Skin("OpeningDefault", Color.red, 0);
		readonly InterludeSkinAsset interludeDefault = Skin("InterludeDefault", Color.black, 0);
		readonly InterludeSkinAsset clearingOpening = Skin("ClearingOpening", Color.green, 1);
		readonly InterludeSkinAsset clearingInterlude = Skin("ClearingInterlude", Color.blue, 2);

		GameObject screen;
		GameObject interlude;
		readonly Look[] looks = new Look[4];

		static InterludeSkinAsset Skin(string name, Color color, int type)
		{
			var asset = ScriptableObject.CreateInstance<InterludeSkinAsset>();
			asset.skin.backgroundMaterial = new Material(Shader.Find("UI/Default")) { name = name };
			asset.skin.textColor = ScriptableObject.CreateInstance<ColorAsset>();
			asset.skin.textColor.color = color;
			asset.skin.lightColor = ScriptableObject.CreateInstance<ColorAsset>();
			asset.skin.lightColor.color = color;
			asset.skin.lightColor.intensity = 0.5f + type;
			asset.skin.interludeType = type;
			return asset;
		}

		static T Part<T>(string name, Transform parent) where T : Component
		{
			return Make<T>(name, parent);
		}

		// Boots the game with skins on "[12]Forest_Clearing" and an interlude screen whose selector has one child a state
		// (None, LaunchStory, Opening, Interlude), each holding the skinned parts, the texts and the clip's animator.
		SceneController Boot()
		{
			var controller = GameHost.Boot();
			var clearing = UniSceneManager.Instance.sceneGroup.scenes.First(s => s.name == "[12]Forest_Clearing");
			clearing.interludeSkinAsset = clearingInterlude;
			clearing.openingSkinAsset = clearingOpening;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[03]InterludeScreen")
					return;
				interlude = scene.GetRootGameObjects().First(r => r.name == "Interlude");
				screen = new GameObject("Screen");
				screen.SetActive(false);
				screen.transform.SetParent(interlude.transform, false);
				var skins = screen.AddComponent<InterludeSkinManager>();
				skins.defaultLaunchStory = launchDefault;
				skins.defaultOpening = openingDefault;
				skins.defaultInterlude = interludeDefault;
				screen.AddComponent<InterludeSelector>().stateSelector = screen.AddComponent<ActivationSelector>();
				for (int i = 0; i < 4; ++i)
				{
					var child = new GameObject(((EInterludeState)i).ToString()).transform;
					child.SetParent(screen.transform, false);
					var look = looks[i] = new Look();
					look.background = Part<Image>("Background", child);
					look.background.gameObject.AddComponent<InterludeSkinComponent_BackgroundColor>();
					look.skinnedText = Part<Text>("Skinned", child);
					look.skinnedText.color = new Color(1f, 1f, 1f, 0.25f);
					look.skinnedText.gameObject.AddComponent<InterludeSkinComponent_TextColor>();
					look.light = Part<Light>("Light", child);
					look.light.gameObject.AddComponent<InterludeSkinComponent_LightColor>();
					var types = new GameObject("Types");
					types.SetActive(false);
					types.transform.SetParent(child, false);
					for (int t = 0; t < 3; ++t)
						new GameObject("Type" + t).transform.SetParent(types.transform, false);
					look.type = types.AddComponent<ActivationSelector>();
					types.AddComponent<InterludeSkinComponent_InterludeType>();
					types.SetActive(true);
					look.title = Part<Text>("Title", child);
					look.title.gameObject.AddComponent<InterludeTextContent>().title = true;
					look.text = Part<Text>("Text", child);
					look.text.gameObject.AddComponent<InterludeTextContent>();
					look.launchText = Part<Text>("LaunchText", child);
					look.launchText.gameObject.AddComponent<LaunchStoryTextContent>();
					look.chapterTitle = Part<Text>("ChapterTitle", child);
					look.chapterTitle.gameObject.AddComponent<LaunchStoryChapterTitle>();
					var clip = new GameObject("Clip");
					clip.SetActive(false);
					clip.transform.SetParent(child, false);
					look.animator = clip.AddComponent<Animator>();
					look.animator.SetStateLength("Transition", 8f);
					clip.AddComponent<SelectInterludeTransitionType>().animator = look.animator;
					clip.AddComponent<InterludeSkipTimeOnRestoreGameSave>().startTimeOnRestorGameSave = 2f;
					clip.AddComponent<InterludeTitleVoiceOver>();
					clip.SetActive(true);
				}
				screen.SetActive(true);
			};
			EngineHost.Frames(3);
			return controller;
		}

		Look Shown()
		{
			var shown = looks.Where(l => l.background.gameObject.activeInHierarchy).ToArray();
			Assert.Single(shown);
			return shown[0];
		}

		void AssertSkin(InterludeSkinAsset asset, string clip)
		{
			var look = Shown();
			var skin = asset.skin;
			Assert.Same(skin.backgroundMaterial, look.background.material);
			Assert.Equal(new Color(skin.textColor.color.r, skin.textColor.color.g, skin.textColor.color.b, 0.25f), look.skinnedText.color);
			Assert.Equal(skin.lightColor.color, look.light.color);
			Assert.Equal(skin.lightColor.intensity, look.light.intensity);
			Assert.Equal(skin.interludeType, look.type.SelectedIndex);
			Assert.True(look.type.transform.GetChild(skin.interludeType).gameObject.activeSelf);
			Assert.True(look.animator.GetCurrentAnimatorStateInfo(0).IsName(clip));
		}

		[Fact]
		public void J18_InterludeScreenShowsTheStateWithTheChaptersSkin()
		{
			var controller = Boot();
			Assert.Equal(EInterludeState.LaunchStory, InterludeStateManager.State);
			Assert.Same(looks[1], Shown());
			AssertSkin(launchDefault, "Transition");
			GameHost.PlayTransition();

			controller.LaunchChapter(2, 1);
			GameHost.PlayTransition();
			Assert.Same(looks[2], Shown());
			AssertSkin(clearingOpening, "Launch");

			interlude.SendMessage("InterludeEnd");
			EngineHost.Frames(2);
			Assert.Same(looks[0], Shown());
			controller.NotifyChapterCompletion();
			EngineHost.Frames(2);
			Assert.Same(looks[3], Shown());
			AssertSkin(clearingInterlude, "Transition");
		}
	}
}
