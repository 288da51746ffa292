/*
 * Tests of the interlude screen between chapters. Boot starts the game and gives the clearing and
 * river chapters their own skins. When the interlude screen's scene loads, it builds one child per
 * interlude state and records each child's parts in looks. Shown finds the single child on
 * display, and AssertSkin compares that child with a skin asset: its material, text and light
 * colour, light intensity, type index and current animator state. The tests drive SceneController
 * through LaunchChapter, NotifyChapterCompletion and SetChapter. The animation events
 * LoadNextChapter and InterludeEnd are sent by hand as messages to the Interlude root, and each
 * test then checks the state shown, its texts and its skin.
 */
using System.Linq;
using Player;
using selsavio;
using UniLocalisation;
using UniSceneManagement;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// Every skin and look is an instance field, so each test, run on a new instance by xUnit, gets
	/// fresh assets and hooks its handler onto a new screen.
	/// </summary>
	public class InterludeTests : GameTestBase
	{
		// What one state's child of the interlude screen holds.
		class Look
		{
			public Image background;
			/// <summary>
			/// The skinned text takes its colour from the skin, while the other four texts are
			/// filled by the interlude and launch-story content components.
			/// </summary>
			public Text skinnedText, title, text, launchText, chapterTitle;
			public Light light;
			/// <summary>
			/// Selects one of three Type children, the one picked by the skin's interludeType.
			/// </summary>
			public ActivationSelector type;
			public Animator animator;
		}

		/// <summary>
		/// Every skin has its own material name, colour or type, so AssertSkin can tell them apart;
		/// interludeDefault and river share black but differ in type, which gives light intensities
		/// 0.5 and 1.5.
		/// </summary>
		readonly InterludeSkinAsset launchDefault = Skin("LaunchDefault", Color.white, 0);
		readonly InterludeSkinAsset openingDefault = Skin("OpeningDefault", Color.red, 0);
		readonly InterludeSkinAsset interludeDefault = Skin("InterludeDefault", Color.black, 0);
		readonly InterludeSkinAsset clearingOpening = Skin("ClearingOpening", Color.green, 1);
		readonly InterludeSkinAsset clearingInterlude = Skin("ClearingInterlude", Color.blue, 2);
		readonly InterludeSkinAsset river = Skin("River", Color.black, 1);

		GameObject interlude;
		/// <summary>
		/// Indexed by the EInterludeState value cast to int, so looks[1] is LaunchStory and
		/// looks[3] is Interlude.
		/// </summary>
		readonly Look[] looks = new Look[4];

		/// <summary>
		/// Each call makes a new material, which lets AssertSkin check by identity, and the light
		/// intensity is 0.5 + type (type 2 gives 2.5).
		/// </summary>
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

		// Boots the game with skins on "[12]Forest_Clearing" (opening and interlude) and "[13]Forest_River" (interlude), and
		// an interlude screen whose selector has one child a state (None, LaunchStory, Opening, Interlude), each holding the
		// skinned parts, the texts and the clip's animator.
		SceneController Boot()
		{
			GameHost.Boot();
			// First throws if the booted scene group has no scene of that name, so a renamed
			// chapter fails here rather than later.
			var clearing = UniSceneManager.Instance.sceneGroup.scenes.First(s => s.name == "[12]Forest_Clearing");
			clearing.interludeSkinAsset = clearingInterlude;
			clearing.openingSkinAsset = clearingOpening;
			UniSceneManager.Instance.sceneGroup.scenes.First(s => s.name == "[13]Forest_River").interludeSkinAsset = river;
			// This handler runs for every scene load and builds nothing except in the interlude
			// screen's scene, so it must be hooked before the frames below load that scene.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[03]InterludeScreen")
					return;
				interlude = scene.GetRootGameObjects().First(r => r.name == "Interlude");
				var screen = new GameObject("Screen");
				// The screen stays inactive until the end, so its components wake only after every
				// reference they read has been set.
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
					look.background = Make<Image>("Background", child);
					look.background.gameObject.AddComponent<InterludeSkinComponent_BackgroundColor>();
					look.skinnedText = Make<Text>("Skinned", child);
					look.skinnedText.color = new Color(1f, 1f, 1f, 0.25f);
					look.skinnedText.gameObject.AddComponent<InterludeSkinComponent_TextColor>();
					look.light = Make<Light>("Light", child);
					look.light.gameObject.AddComponent<InterludeSkinComponent_LightColor>();
					var types = new GameObject("Types");
					// Kept inactive while its three Type children are added, so the selector wakes
					// with all of them present.
					types.SetActive(false);
					types.transform.SetParent(child, false);
					for (int t = 0; t < 3; ++t)
						new GameObject("Type" + t).transform.SetParent(types.transform, false);
					look.type = types.AddComponent<ActivationSelector>();
					types.AddComponent<InterludeSkinComponent_InterludeType>();
					types.SetActive(true);
					look.title = Make<Text>("Title", child);
					look.title.gameObject.AddComponent<InterludeTextContent>().title = true;
					look.text = Make<Text>("Text", child);
					look.text.gameObject.AddComponent<InterludeTextContent>();
					look.launchText = Make<Text>("LaunchText", child);
					look.launchText.gameObject.AddComponent<LaunchStoryTextContent>();
					look.chapterTitle = Make<Text>("ChapterTitle", child);
					look.chapterTitle.gameObject.AddComponent<LaunchStoryChapterTitle>();
					var clip = new GameObject("Clip");
					clip.SetActive(false);
					clip.transform.SetParent(child, false);
					look.animator = clip.AddComponent<Animator>();
					// Transition lasts 8 s, so a restore start time of 2 s begins the clip at
					// normalised time 2 / 8 = 0.25.
					EngineHost.SetStateLength(look.animator, "Transition", 8f);
					clip.AddComponent<SelectInterludeTransitionType>().animator = look.animator;
					clip.AddComponent<InterludeSkipTimeOnRestoreGameSave>().startTimeOnRestorGameSave = 2f;
					clip.SetActive(true);
				}
				screen.SetActive(true);
			};
			// Three frames let the boot load the interlude screen and run the handler above before
			// any test reads looks.
			EngineHost.Frames(3);
			return SceneController.Instance;
		}

		Look Shown()
		{
			// Assert.Single fails if the selector shows no state or more than one.
			var shown = looks.Where(l => l.background.gameObject.activeInHierarchy).ToArray();
			Assert.Single(shown);
			return shown[0];
		}

		void AssertSkin(InterludeSkinAsset asset, string clip)
		{
			var look = Shown();
			var skin = asset.skin;
			Assert.Same(skin.backgroundMaterial, look.background.material);
			// The text colour component replaces red, green and blue but keeps the text's own 0.25
			// alpha.
			Assert.Equal(new Color(skin.textColor.color.r, skin.textColor.color.g, skin.textColor.color.b, 0.25f), look.skinnedText.color);
			Assert.Equal(skin.lightColor.color, look.light.color);
			Assert.Equal(skin.lightColor.intensity, look.light.intensity);
			Assert.Equal(skin.interludeType, look.type.SelectedIndex);
			// The selected Type child must also be active, not just indexed.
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

			// Story 2 at chapter index 1 (the clearing) opens with the clearing's own opening skin
			// and its Launch clip.
			controller.LaunchChapter(2, 1);
			GameHost.PlayTransition();
			Assert.Same(looks[2], Shown());
			AssertSkin(clearingOpening, "Launch");

			// Ending the clip returns the screen to None, and completing the chapter then brings
			// up the Interlude state with the clearing's interlude skin.
			interlude.SendMessage("InterludeEnd");
			EngineHost.Frames(2);
			Assert.Same(looks[0], Shown());
			controller.NotifyChapterCompletion();
			EngineHost.Frames(2);
			Assert.Same(looks[3], Shown());
			AssertSkin(clearingInterlude, "Transition");
		}

		// The interlude's clip ends through InterludeEnd, and the opening's and interludes' clips load the next chapter first.
		void PlayClip(bool loadNextChapter)
		{
			// LoadNextChapter comes first, with frames before InterludeEnd, so the next chapter's
			// scene is loaded before the screen closes.
			if (loadNextChapter)
				interlude.SendMessage("LoadNextChapter");
			EngineHost.Frames(3);
			interlude.SendMessage("InterludeEnd");
			EngineHost.Frames(3);
		}

		[Fact]
		public void J19_InterludesShowTheStorysTextsAndTheirEventsGoOn()
		{
			var controller = Boot();
			// Finishes the boot's own LaunchStory clip before launching chapter index 0.
			GameHost.PlayTransition();
			PlayClip(false);
			controller.LaunchChapter(2, 0);
			GameHost.PlayTransition();
			var look = looks[1];
			Assert.Same(look, Shown());
			Assert.Equal(Localisation.GetString("Forest_Launch").ToUpper(), look.launchText.text);
			// Chapter index 0 is shown as " 1", one-based.
			Assert.Equal(Localisation.GetString("Chapter").ToUpper() + " 1", look.chapterTitle.text);
			Assert.Equal(Localisation.GetString("Forest_Title"), look.title.text);
			// The clip's title event plays the story's title voice-over.
			var voice = Make<AudioSource>("VoiceOver");
			// The clip is named after the title's key, and the voice-over manager plays it when
			// the title event fires.
			voice.gameObject.AddComponent<VoiceOverManager>().voiceOverClips.Add(AudioClip.Create("Forest_Title", 44100, 1, 44100, false));
			// SendMessage stands in for the animation event the clip would fire.
			look.animator.gameObject.AddComponent<InterludeTitleVoiceOver>().SendMessage("OnTitleVoiceOver");
			Assert.True(voice.isPlaying && voice.clip.name == "Forest_Title");
			PlayClip(false);
			Assert.Equal(EInterludeState.None, InterludeStateManager.State);
			Assert.Equal(1, StepController.Instance.Step);

			// Finishing chapter index 0 leads to the next chapter's Opening, and its clip starts
			// from the beginning, unlike after a restored save.
			controller.NotifyChapterCompletion();
			Assert.Equal(EInterludeState.Opening, InterludeStateManager.State);
			Assert.Equal(Localisation.GetString("Forest_Opening"), looks[2].text.text);
			Assert.InRange(looks[2].animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0f, 0.01f);
			PlayClip(true);
			Assert.Equal(1, controller.ChapterIndex);
			Assert.Equal("[12]Forest_Clearing", StepController.Instance.gameObject.scene.name);
			Assert.Equal(1, StepController.Instance.Step);

			// Finishing the clearing leads to an Interlude whose text is Forest_Interlude1, and
			// loading from it moves on to the river.
			controller.NotifyChapterCompletion();
			Assert.Equal(Localisation.GetString("Forest_Interlude1"), looks[3].text.text);
			PlayClip(true);
			Assert.Equal(2, controller.ChapterIndex);
			Assert.Equal(EInterludeState.None, InterludeStateManager.State);
			Assert.Equal("[13]Forest_River", StepController.Instance.gameObject.scene.name);
			Assert.Equal(1, StepController.Instance.Step);
		}

		// A restored save reopens the interlude after the chapter it saved: the text still tells of the chapter before, and
		// the clip starts past its chapter load.
		[Fact]
		public void RestoredSaveSkipsIntoTheInterludeOfTheChapterBefore()
		{
			GameSave.SetCurrentStoryAndChapterIndex(2, 2);
			var controller = Boot();
			Assert.True(controller.JustRestoredGameSave);
			var look = looks[3];
			Assert.Same(look, Shown());
			Assert.Equal(Localisation.GetString("Forest_Interlude1"), look.text.text);
			// The clip starts 2 s into its 8 s transition, past the point where it would load the
			// chapter, so PlayClip(false) is enough.
			Assert.InRange(look.animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.25f, 0.26f);
			PlayClip(false);
			Assert.Equal(2, controller.ChapterIndex);
			Assert.Equal(1, StepController.Instance.Step);
		}

		// The chapter's skin wins over the defaults; an opening uses the chapter's interlude skin when the chapter has no
		// opening skin of its own; no interlude has no skin.
		[Fact]
		public void SkinComesFromTheChapterOrTheDefaults()
		{
			var controller = Boot();
			var states = InterludeStateManager.Instance;
			var skins = InterludeSkinManager.Instance;
			// Sets the chapter and the state, in that order, and reads the skin the manager
			// resolves from both.
			System.Func<int, EInterludeState, InterludeSkin> skinOf = (chapter, state) =>
			{
				controller.SetChapter(2, chapter);
				states.SetState(state);
				return skins.CurrentSkin;
			};
			Assert.Same(launchDefault.skin, skinOf(0, EInterludeState.LaunchStory));
			Assert.Same(openingDefault.skin, skinOf(0, EInterludeState.Opening));
			Assert.Same(interludeDefault.skin, skinOf(0, EInterludeState.Interlude));
			Assert.Null(skinOf(0, EInterludeState.None));
			// The clearing has no launch skin, so LaunchStory takes its interlude skin.
			Assert.Same(clearingInterlude.skin, skinOf(1, EInterludeState.LaunchStory));
			Assert.Same(clearingOpening.skin, skinOf(1, EInterludeState.Opening));
			Assert.Same(clearingInterlude.skin, skinOf(1, EInterludeState.Interlude));
			// The river has only an interlude skin, so its Opening falls back to it.
			Assert.Same(river.skin, skinOf(2, EInterludeState.Opening));
		}
	}
}
