// The host's part for the game, as Unity's boot scene and clips would play it: makes the boot objects from the game's own
// classes, fills each loaded scene with the few objects its flow needs, and plays the animation events the transitions wait for.
using System;
using System.Collections.Generic;
using LorsaDex;
using selsavio;
using UniSceneManagement;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class GameHost
	{
		public const string BootScene = "[01]Boot";

		public static readonly string[] FixedScenes = { "[02]Splash", "[03]InterludeScreen", "[04]MenuTransition", "[05]ChapterCommon", "[06]MainMenu", "[07]Credits" };

		// Three stories: the prologue (story 0), the introduction (story 1) and a first book (story 2).
		public static readonly string[] ChapterScenes = { "[08]Prologue_Start", "[09]Intro_Wake", "[10]Intro_Road", "[11]Forest_Path", "[12]Forest_Clearing", "[13]Forest_River" };

		static GameObject transition;
		static GameObject interlude;

		// Opens the game as Unity opens its first scene: that scene holds the scene manager, whose group lists the boot scene
		// "[01]Boot" (loaded with the group, and again when the game reloads) beside the fixed and chapter scenes. The
		// game's objects wake at the next frame, when FillScene makes the boot scene's objects.
		public static void Boot(params string[] chapterScenes)
		{
			var group = ScriptableObject.CreateInstance<UniSceneGroup>();
			var scenes = new List<UniScene> { new UniScene { name = BootScene, path = BootScene, autoLoad = true } };
			foreach (var name in FixedScenes)
				scenes.Add(new UniScene { name = name, path = name, autoLoad = name == "[03]InterludeScreen" || name == "[04]MenuTransition" });
			foreach (var name in chapterScenes.Length > 0 ? chapterScenes : ChapterScenes)
				scenes.Add(new UniScene { name = name, path = name });
			group.scenes = scenes.ToArray();

			SceneManager.sceneLoaded += FillScene;

			var first = new GameObject("SceneManager");
			first.SetActive(false);
			var sceneManager = first.AddComponent<UniSceneManager>();
			sceneManager.sceneGroup = group;
			sceneManager.runtimeOnly = true;
			first.SetActive(true);
		}

		// The boot scene's objects: the menu transition, the state managers and the scene controller.
		static GameObject MakeBootObjects()
		{
			var boot = new GameObject("Boot");
			boot.SetActive(false);
			transition = new GameObject("MenuTransition");
			transition.transform.SetParent(boot.transform);
			foreach (var clip in new[] { "Idle", "FadeOutThenIn", "FadeIn" })
			{
				var child = new GameObject(clip);
				child.transform.SetParent(transition.transform);
				if (clip == "FadeOutThenIn")
					child.AddComponent<MenuTransitionAnimationEvent_FirstPartEnd>();
				if (clip != "Idle")
					child.AddComponent<MenuTransitionAnimationEvent_LastPartEnd>();
			}
			transition.AddComponent<ActivationSelector>();
			transition.AddComponent<MenuTransitionController>();

			boot.AddComponent<InterludeStateManager>();
			boot.AddComponent<ChapterStateManager>();
			var audio = boot.AddComponent<AudioStateManager>();
			audio.menu = new AudioMixerSnapshot { name = "Menu" };
			audio.chapter = new AudioMixerSnapshot { name = "Chapter" };
			boot.AddComponent<SceneController>();
			boot.SetActive(true);
			return boot;
		}

		// A scene's content is not written; the boot scene gets the game's objects, the interlude screen its animation events
		// and each chapter a step controller.
		static void FillScene(Scene scene, LoadSceneMode mode)
		{
			GameObject root = null;
			if (scene.name == BootScene)
				root = MakeBootObjects();
			else if (scene.name == "[03]InterludeScreen")
			{
				root = interlude = new GameObject("Interlude");
				root.AddComponent<InterludeAnimationEvent_LoadNextChapter>();
				root.AddComponent<InterludeAnimationEvent_InterludeEnd>();
			}
			else if (scene.name.Contains("_"))
			{
				root = new GameObject("Chapter");
				root.SetActive(false);
				root.AddComponent<StepController>();
			}
			if (root != null)
				SceneManager.MoveGameObjectToScene(root, scene);
		}

		// Runs frames until the menu transition is over, playing the clip's events as its animation would.
		public static void PlayTransition()
		{
			EngineHost.Frames(2);
			var controller = MenuTransitionController.Instance;
			for (int guard = 0; controller.InProgress && guard < 10; ++guard)
			{
				var clip = ActiveClip();
				if (clip != null)
				{
					clip.SendMessage("FirstPartEnd", SendMessageOptions.DontRequireReceiver);
					EngineHost.Frames(3);
					clip.SendMessage("LastPartEnd", SendMessageOptions.DontRequireReceiver);
				}
				EngineHost.Frames(3);
			}
		}

		static GameObject ActiveClip()
		{
			for (int i = 1; i < transition.transform.childCount; ++i)
				if (transition.transform.GetChild(i).gameObject.activeSelf)
					return transition.transform.GetChild(i).gameObject;
			return null;
		}

		// Plays the interlude screen's clip: the opening and interlude transition clips load the next chapter, then every clip
		// ends. The launch clips load nothing, and after a restored save the clip starts past its load event
		// (InterludeSkipTimeOnRestoreGameSave).
		public static void PlayInterlude()
		{
			var state = InterludeStateManager.State;
			if (state == EInterludeState.None)
				return;
			if (state != EInterludeState.LaunchStory && InterludeStateManager.TransitionType == EInterludeTransitionType.Transition && !SceneController.Instance.JustRestoredGameSave)
				interlude.SendMessage("LoadNextChapter");
			EngineHost.Frames(3);
			interlude.SendMessage("InterludeEnd");
			EngineHost.Frames(3);
		}

		public static string Describe()
		{
			var loaded = new List<string>();
			for (int i = 0; i < SceneManager.sceneCount; ++i)
			{
				var scene = SceneManager.GetSceneAt(i);
				if (scene.isLoaded && scene.name != "")
				{
					var on = false;
					foreach (var root in scene.GetRootGameObjects())
						on |= root.activeSelf;
					loaded.Add(on ? scene.name + "*" : scene.name);
				}
			}
			var c = SceneController.Instance;
			return string.Format("book {0}, story {1}, chapter {2}, interlude {3}, active scene {4}\n  loaded (* shown): {5}\n  save: story {6}, chapter {7}, max {8}/{9}",
				c.BookState, c.StoryIndex, c.ChapterIndex, InterludeStateManager.State, SceneManager.GetActiveScene().name, string.Join(", ", loaded),
				GameSave.StoryIndex, GameSave.ChapterIndex, GameSave.MaxStoryIndex, GameSave.MaxChapterIndex);
		}
	}
}
