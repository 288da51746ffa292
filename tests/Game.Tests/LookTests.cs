/*
 * Checks looks that depend on the scene and the screen: the ambient a chapter sets and a later
 * override, a sprite shadow cast from a point light onto a background, collider skins sized in
 * centimetres of the screen, and the platform picked from the screen's shape along with the
 * objects that follow it. Each test sets engine state through EngineHost, builds its components,
 * then runs frames before asserting.
 */
using AppleTvTennis;
using selsavio;
using UniSceneManagement;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class LookTests : GameTestBase
	{
		[Fact]
		public void J36_ShadowFallsOnTheBackgroundInTheChaptersAmbient()
		{
			// Starts black at intensity 1, so the asserted colour and intensity can only come from
			// the chapter, the manager and the dimmer.
			RenderSettings.ambientLight = Color.black;
			RenderSettings.ambientIntensity = 1f;
			Make<AmbientManager>("Ambient");
			Make<AmbientIntensityScale>("Dimmer").intensityScale = 0.5f;
			var dusk = ScriptableObject.CreateInstance<ColorAsset>();
			dusk.color = new Color(0.2f, 0.3f, 0.6f);
			ShadowSprite shadow = null;
			BootWithChapter(2, root =>
			{
				var background = Make<SpriteRenderer>("Background", root);
				background.sharedMaterial = new Material(Shader.Find("Sprites/Default")) { color = new Color(1f, 1f, 0f) };
				// Light at z -10, apple at z 0, background at z 10: the background is 20 from the
				// light and the apple 10, so the apple's offset (1, 1) doubles to (2, 2) on the
				// background.
				background.transform.position = new Vector3(0f, 0f, 10f);
				background.gameObject.AddComponent<Background>();
				var light = Make<Light>("Light", root);
				light.transform.position = new Vector3(0f, 0f, -10f);
				light.shadowStrength = 1f;
				light.gameObject.AddComponent<ShadowLight>();
				var caster = Make<SpriteRenderer>("Apple", root);
				caster.transform.position = new Vector3(1f, 1f, 0f);
				caster.color = new Color(1f, 1f, 1f, 0.5f);
				// The shadow finds its sprite, and the sprite its renderer, themselves.
				shadow = Make<SpriteRenderer>("Shadow", caster.transform).gameObject.AddComponent<ShadowSprite>();
				caster.gameObject.AddComponent<Shadow>();
			});
			// The dusk colour is given to every scene of the loaded group after boot and before
			// the launch, so the chapter starting next uses it.
			foreach (var scene in UniSceneManager.Instance.sceneGroup.scenes)
				scene.ambientColor = dusk;
			PlayChapterLaunch();
			EngineHost.Frame();

			// The chapter's ambient colour, at the manager's intensity scaled by the dimmer.
			Assert.Equal(dusk.color, RenderSettings.ambientLight);
			Assert.Equal(0.1f, RenderSettings.ambientIntensity, 3);
			// Projected from the point light through the apple onto the background's plane, twice as far: scale 2 x 2.
			Assert.Equal(new Vector3(2f, 2f, 10f), shadow.transform.position);
			Assert.Equal(new Vector3(4f, 4f, 1f), shadow.transform.localScale);
			// Half-way from the background's colour to the ambient, as the apple is half transparent.
			Assert.Equal(Color.Lerp(new Color(1f, 1f, 0f), dusk.color, 0.5f), shadow.sprite.color);

			// An override activated later replaces the chapter's colour on the next frame.
			var night = ScriptableObject.CreateInstance<ColorAsset>();
			night.color = new Color(0f, 0f, 0.1f);
			var go = new GameObject("Night");
			go.SetActive(false);
			go.AddComponent<AmbientOverride>().colorAsset = night;
			go.SetActive(true);
			EngineHost.Frame();
			Assert.Equal(night.color, RenderSettings.ambientLight);
		}

		[Fact]
		public void J37_TouchSkinGrowsCollidersByCentimetresOfTheScreen()
		{
			// 1000 pixels for 10 units, 254 dpi: half a centimetre is 50 pixels, 0.5 unit.
			EngineHost.SetScreen(1000, 1000, 254f);
			MakeMainCamera();
			Make<ColliderSkinManager>("Skin");
			var wall = Make<CameraWallCollider>("Right wall");
			wall.wallType = CameraWallCollider.EWallType.Right;
			var button = new GameObject("Button");
			// Trace: 254 dpi is 100 pixels a centimetre, so half a centimetre is 50 pixels, 0.5
			// world unit a side. At the button's scale 2 that is 0.25 local a side, and 1 + 2 x
			// 0.25 = 1.5.
			button.transform.localScale = new Vector3(2f, 2f, 1f);
			var box = button.AddComponent<BoxCollider2D>();
			box.size = new Vector2(1f, 1f);
			var zone = button.AddComponent<gkRectangleShape>();
			button.AddComponent<ColliderSkin>();
			EngineHost.Frame();

			// 0.5 unit on each side, in the button's local space (scale 2).
			Near(new Vector2(1.5f, 1.5f), box.size, 1e-4f);
			Near(new Vector2(1.5f, 1.5f), zone.rectangle.Size, 1e-4f);
			Assert.Equal(5f, wall.transform.position.x, 3);

			// A denser screen: the same half centimetre is a whole unit.
			EngineHost.SetScreen(1000, 1000, 508f);
			// At 508 dpi, half a centimetre is 100 pixels, which is 1 world unit or 0.5 local a
			// side: 1 + 2 x 0.5 = 2.
			EngineHost.Frame();
			Near(new Vector2(2f, 2f), box.size, 1e-4f);
			Near(new Vector2(2f, 2f), zone.rectangle.Size, 1e-4f);
		}

		[Fact]
		public void J45_LayoutFollowsTheScreensShape()
		{
			// A tall screen is expected to give Mobile; the wide 2048 x 1536 screen below gives
			// Tablet.
			EngineHost.SetScreen(1080, 1920, 326f);
			var manager = Make<PlatformManager>("Platform");
			var selection = manager.gameObject.AddComponent<PlatformSelectionController>();
			var tabletOnly = new GameObject("Tablet panel");
			// The activator turns its root on only on its listed platforms, here Tablet.
			var activator = Make<PlatformActivator>("Activator");
			activator.supportedPlatforms = new System.Collections.Generic.List<EPlatform> { EPlatform.Tablet };
			activator.activationRoot = tabletOnly;
			var layouts = new GameObject("Layouts");
			var mobile = new GameObject("Mobile");
			mobile.transform.SetParent(layouts.transform, false);
			var tablet = new GameObject("Tablet");
			tablet.transform.SetParent(layouts.transform, false);
			// On its platforms the selector picks child 1 (Tablet) of the Layouts selector;
			// elsewhere the asserts show child 0 (Mobile) on.
			var selector = Make<PlatformSelector>("Tablet layout");
			selector.supportedPlatforms = new System.Collections.Generic.List<EPlatform> { EPlatform.Tablet };
			selector.activationSelector = layouts.AddComponent<ActivationSelector>();
			selector.indexToSelect = 1;
			EngineHost.Frames(2);
			Assert.Equal(EPlatform.Mobile, manager.Platform);
			Assert.False(tabletOnly.activeSelf);
			Assert.True(mobile.activeSelf && !tablet.activeSelf);

			EngineHost.SetScreen(2048, 1536, 264f);
			EngineHost.Frames(2);
			Assert.Equal(EPlatform.Tablet, manager.Platform);
			Assert.True(tabletOnly.activeSelf);
			Assert.True(tablet.activeSelf && !mobile.activeSelf);

			// Forcing the platform wins over the screen: Mobile comes back although the screen is
			// still wide.
			selection.forcePlatformInBuild = true;
			selection.platform = EPlatform.Mobile;
			EngineHost.Frames(2);
			Assert.Equal(EPlatform.Mobile, manager.Platform);
			Assert.False(tabletOnly.activeSelf);
		}
	}
}
