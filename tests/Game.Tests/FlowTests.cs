/*
 * Runs the game's scene and chapter flow end to end: boot, menu, chapters, interludes, credits and
 * the save. Start boots the host, lets three frames pass and plays the opening transition before
 * returning the SceneController singleton. Most tests then call its Launch or Reload methods and
 * play the transition with GameHost.PlayTransition before checking the active scene, book state
 * and indices. GameSave is read and written directly, starting empty in each test because the base
 * class gives each test its own PlayerPrefs file.
 */
using System.Linq;
using Player;
using selsavio;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class FlowTests : GameTestBase
	{
		/// <summary>
		/// The three frames before the transition let the scenes the boot loads come up; the
		/// instance returned is the one in place then, which ReloadGame later replaces.
		/// </summary>
		static SceneController Start()
		{
			GameHost.Boot();
			EngineHost.Frames(3);
			GameHost.PlayTransition();
			return SceneController.Instance;
		}

		static void CompleteChapter(SceneController controller)
		{
			// Completion takes effect over the two frames after the call, so callers check the
			// save and interlude state only after them.
			controller.NotifyChapterCompletion();
			EngineHost.Frames(2);
		}

		[Fact]
		public void J01_StartLoadsScenesBuildsStoriesAndRestoresTheSave()
		{
			// Written before Start so the restore reads it: story 2, chapter 1 is Forest's
			// Clearing, scene [12]Forest_Clearing.
			GameSave.SetCurrentStoryAndChapterIndex(2, 1);
			var controller = Start();

			Assert.True(SceneManager.GetSceneByName("[03]InterludeScreen").isLoaded);
			Assert.False(SceneManager.GetSceneByName("[06]MainMenu").IsValid());
			Assert.Equal(new[] { "Prologue", "Intro", "Forest" }, controller.Stories.Select(s => s.storyName));
			Assert.Equal(new[] { "Path", "Clearing", "River" }, controller.Stories[2].chapters.Select(c => c.chapterName));
			Assert.Equal(2, controller.StoryIndex);
			Assert.Equal(1, controller.ChapterIndex);
			// A restored chapter here opens with the Opening interlude state.
			Assert.Equal(EInterludeState.Opening, InterludeStateManager.State);
			Assert.True(Shown("[12]Forest_Clearing"));
			Assert.Equal("[12]Forest_Clearing", SceneManager.GetActiveScene().name);
			// The chapter's step controller is a SceneBehaviour registered in the started scene.
			Assert.True(StepController.Instance.HaveSceneStartAtLeastOnce);
		}

		[Fact]
		public void J01_AnEmptySlotOfTheSceneGroupIsPassedOver()
		{
			var group = ScriptableObject.CreateInstance<UniSceneManagement.UniSceneGroup>();
			group.scenes = new[] { null, new UniSceneManagement.UniScene { name = "[03]InterludeScreen", autoLoad = true } };
			var go = new GameObject("SceneManager");
			// Kept inactive while sceneGroup is assigned, so the manager wakes with a group whose
			// first slot is null and must still load the second.
			go.SetActive(false);
			go.AddComponent<UniSceneManagement.UniSceneManager>().sceneGroup = group;
			go.SetActive(true);
			EngineHost.Frame();
			Assert.True(SceneManager.GetSceneByName("[03]InterludeScreen").isLoaded);
		}

		[Fact]
		public void J01_AChapterCopiedFromAnotherTakesAllItsSettings()
		{
			var from = new Chapter { chapterIndex = 2, chapterName = "River", openingSkinAsset = ScriptableObject.CreateInstance<InterludeSkinAsset>(), ambientColor = ScriptableObject.CreateInstance<ColorAsset>(), skipInterlude = true };
			var chapter = new Chapter();
			// CopyFrom reports true when it changed the chapter and false on a second copy from
			// the same source, every field already matching.
			Assert.True(chapter.CopyFrom(from));
			Assert.Equal(new object[] { 2, "River", from.openingSkinAsset, from.ambientColor, true }, new object[] { chapter.chapterIndex, chapter.chapterName, chapter.openingSkinAsset, chapter.ambientColor, chapter.skipInterlude });
			Assert.False(chapter.CopyFrom(from));
		}

		[Fact]
		public void J02_NavigationGoesThroughTheMenuTransition()
		{
			var controller = Start();
			var selector = MenuTransitionController.Instance.GetComponent<ActivationSelector>();

			controller.LaunchMenu();
			Assert.True(MenuTransitionController.Instance.InProgress);
			// The selector is at 1 while the menu transition runs and back at 0 once it has
			// played; the Menu audio snapshot is set as soon as LaunchMenu is called.
			Assert.Equal(1, selector.SelectedIndex);
			Assert.Equal("Menu", EngineHost.CurrentAudioSnapshot.name);
			GameHost.PlayTransition();
			Assert.False(MenuTransitionController.Instance.InProgress);
			Assert.Equal(0, selector.SelectedIndex);
			Assert.Equal(EBookState.Menu, controller.BookState);
			Assert.Equal("[06]MainMenu", SceneManager.GetActiveScene().name);

			// A new game from the menu starts the introduction's first chapter at its first step.
			controller.LaunchGame();
			GameHost.PlayTransition();
			Assert.True(Shown("[09]Intro_Wake"));
			Assert.Equal(1, StepController.Instance.Step);

			// A chapter past the story's last is its last, loaded once.
			controller.LaunchChapter(2, 5);
			// Launching a chapter switches to the Chapter snapshot before its transition plays.
			Assert.Equal("Chapter", EngineHost.CurrentAudioSnapshot.name);
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Story, controller.BookState);
			Assert.Equal(2, controller.ChapterIndex);
			Assert.True(Shown("[13]Forest_River"));
			// Counting loaded scenes by name shows the clamped chapter, index 2, was loaded only
			// once.
			Assert.Single(Enumerable.Range(0, SceneManager.sceneCount), i => SceneManager.GetSceneAt(i).name == "[13]Forest_River");
			Assert.False(SceneManager.GetSceneByName("[06]MainMenu").IsValid());

			// Reloading the chapter loads its scene anew.
			var chapterRoot = SceneManager.GetSceneByName("[13]Forest_River").GetRootGameObjects()[0];
			controller.ReloadChapter();
			GameHost.PlayTransition();
			// UnityEngine.Object's == is true for a destroyed object, so this shows the old root
			// went with the unloaded scene.
			Assert.True(chapterRoot == null);
			Assert.True(Shown("[13]Forest_River"));

			controller.LaunchCredits();
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Credits, controller.BookState);
			Assert.Equal("[07]Credits", SceneManager.GetActiveScene().name);

			controller.ForceBackToMenu();
			GameHost.PlayTransition();
			Assert.Equal("[06]MainMenu", SceneManager.GetActiveScene().name);

			// Reloading the game unloads every scene of the group and loads the automatic ones again, the boot scene among
			// them: the game restarts from the save, with its interlude.
			controller.ReloadGame();
			// The menu scene is unloaded within the call; three frames then bring the game back up
			// as Start does.
			Assert.False(SceneManager.GetSceneByName("[06]MainMenu").IsValid());
			EngineHost.Frames(3);
			var restarted = SceneController.Instance;
			Assert.NotSame(controller, restarted);
			// The save still holds story 2, chapter 2, the last chapter launched, and this time
			// the interlude state is Interlude.
			Assert.Equal(new[] { 2, 2 }, new[] { restarted.StoryIndex, restarted.ChapterIndex });
			Assert.Equal(EInterludeState.Interlude, InterludeStateManager.State);
			Assert.True(Shown("[13]Forest_River"));
			GameHost.PlayInterlude();
			Assert.Equal(1, StepController.Instance.Step);
		}

		[Fact]
		public void J02_LaunchMenuIsIgnoredWhileATransitionRuns()
		{
			var controller = Start();
			controller.LaunchChapter(2, 1);
			// LaunchMenu arrives while the chapter transition is still pending, so it is dropped
			// and the book stays in Story.
			controller.LaunchMenu();
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Story, controller.BookState);
		}

		[Fact]
		public void J03_CompletionGoesToTheInterludeThenTheNextChapter()
		{
			var controller = Start();
			controller.LaunchChapter(2, 0);
			GameHost.PlayTransition();

			CompleteChapter(controller);
			// Completing chapter 0 marks (2, 0) done and sets the Opening state; after the
			// interlude the save's chapter index is 1.
			Assert.True(GameSave.IsCompleted(2, 0));
			Assert.Equal(EInterludeState.Opening, InterludeStateManager.State);

			GameHost.PlayInterlude();
			Assert.Equal(1, controller.ChapterIndex);
			Assert.True(Shown("[12]Forest_Clearing"));
			Assert.Equal(EInterludeState.None, InterludeStateManager.State);
			Assert.Equal(1, GameSave.ChapterIndex);

			CompleteChapter(controller);
			// Completing chapter 1 instead leaves the state at Interlude.
			Assert.Equal(EInterludeState.Interlude, InterludeStateManager.State);
		}

		[Fact]
		public void J03_LastChapterOfTheLastStoryEndsInTheCredits()
		{
			var controller = Start();
			controller.LaunchChapter(2, 2);
			GameHost.PlayTransition();
			CompleteChapter(controller);
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Credits, controller.BookState);
			// Finishing story 2's last chapter, index 2, leads to the credits, and the save's
			// maximum story index then reads 7.
			Assert.Equal(7, GameSave.MaxStoryIndex);
		}

		[Fact]
		public void J03_LastChapterOfTheIntroLaunchesTheNextStory()
		{
			var controller = Start();
			// Chapter 1 is the introduction's last: completing it moves to story 2, chapter 0,
			// through the LaunchStory state.
			controller.LaunchChapter(1, 1);
			GameHost.PlayTransition();
			CompleteChapter(controller);
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Story, controller.BookState);
			Assert.Equal(2, controller.StoryIndex);
			Assert.Equal(0, controller.ChapterIndex);
			Assert.Equal(EInterludeState.LaunchStory, InterludeStateManager.State);
		}

		[Fact]
		public void J03_SkipCancelsAPendingDelayedCompletion()
		{
			var controller = Start();
			controller.LaunchChapter(2, 1);
			GameHost.PlayTransition();
			// Completion is delayed by 1 s and Skip comes within that second; 2 s later the
			// chapter is still not completed.
			controller.NotifyChapterCompletion(1f);
			controller.Skip();
			EngineHost.RunFor(2f);
			Assert.False(GameSave.IsCompleted(2, 1));
			Assert.Equal(EInterludeState.Interlude, InterludeStateManager.State);
		}

		[Fact]
		public void J04_TheSaveFollowsTheGameAndARestartResumesThere()
		{
			var controller = Start();
			controller.LaunchChapter(2, 1);
			GameHost.PlayTransition();
			Assert.Equal(2, GameSave.StoryIndex);
			Assert.Equal(1, GameSave.ChapterIndex);

			// Once story 2 is reached, the introduction is not saved.
			controller.LaunchIntro();
			GameHost.PlayTransition();
			Assert.Equal(1, controller.StoryIndex);
			// The controller is on story 1 while the save keeps story 2.
			Assert.Equal(2, GameSave.StoryIndex);

			// Resetting the engine leaves the PlayerPrefs file in place, so the restart reads the
			// save written above and reports that it restored it.
			EngineHost.Reset();
			var restarted = Start();
			Assert.Equal(2, restarted.StoryIndex);
			Assert.Equal(1, restarted.ChapterIndex);
			Assert.True(restarted.JustRestoredGameSave);
		}

		[Fact]
		public void J04_RestoreRules()
		{
			// Within its first chapters, the introduction starts over.
			GameSave.SetCurrentStoryAndChapterIndex(1, 1);
			var controller = Start();
			Assert.Equal(1, controller.StoryIndex);
			// Saved at (1, 1), the game restores to (1, 0) and goes through LaunchStory.
			Assert.Equal(0, controller.ChapterIndex);
			Assert.Equal(EInterludeState.LaunchStory, InterludeStateManager.State);
		}

		[Fact]
		public void J04_GameSaveKeepsProgressAndCompletion()
		{
			GameSave.SetCurrentStoryAndChapterIndex(2, 3);
			// Setting the current pair also raises the maxima: (2, 3) gives 2 and 3.
			Assert.Equal(2, GameSave.MaxStoryIndex);
			Assert.Equal(3, GameSave.MaxChapterIndex);

			// Going back keeps the maximum; a new story resets the maximum chapter.
			GameSave.SetCurrentStoryAndChapterIndex(2, 1);
			Assert.Equal(3, GameSave.MaxChapterIndex);
			GameSave.SetCurrentStoryAndChapterIndex(3, 0);
			Assert.Equal(3, GameSave.MaxStoryIndex);
			Assert.Equal(0, GameSave.MaxChapterIndex);

			// Completion is kept per story and chapter pair: (2, 3) is set, (2, 4) is not.
			GameSave.SetCompleted(2, 3);
			Assert.True(GameSave.IsCompleted(2, 3));
			Assert.False(GameSave.IsCompleted(2, 4));

			// Clear resets the current index to 0 and forgets completions.
			GameSave.Clear();
			Assert.Equal(0, GameSave.StoryIndex);
			Assert.False(GameSave.IsCompleted(2, 3));
		}

		[Fact]
		public void J04_EditionGameSaveOverridesTheSaveInTheEditorOnly()
		{
			var edition = new GameObject("Edition");
			edition.SetActive(false);
			var save = edition.AddComponent<Edition_GameSave>();
			save.overrideSave = true;
			save.chapterIndex = 2;
			edition.SetActive(true);
			// Outside the editor the override leaves the save untouched.
			Assert.Equal(0, GameSave.StoryIndex);

			EngineHost.SetEditor(true);
			var inEditor = new GameObject("Edition");
			inEditor.SetActive(false);
			save = inEditor.AddComponent<Edition_GameSave>();
			save.overrideSave = true;
			save.chapterIndex = 2;
			save.completedChapters.Add(new Edition_GameSave.StoryAndChapter { story = 2, chapter = 1 });
			inEditor.SetActive(true);
			// In the editor it writes chapter 2 and the listed completion, and the save reads
			// story 2.
			Assert.Equal(2, GameSave.StoryIndex);
			Assert.Equal(2, GameSave.ChapterIndex);
			Assert.True(GameSave.IsCompleted(2, 1));
		}

		[Fact]
		public void J05_RestartingAChapterResetsItsSceneBehaviours()
		{
			var controller = Start();
			GameObject door = null;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				// Only the Clearing scene gets the door, built as it loads under the scene's first
				// root at (1, 2, 0), kinematic and active.
				if (scene.name != "[12]Forest_Clearing")
					return;
				door = new GameObject("Door");
				door.transform.SetParent(scene.GetRootGameObjects()[0].transform, false);
				door.transform.localPosition = new Vector3(1f, 2f, 0f);
				door.AddComponent<Rigidbody2D>().isKinematic = true;
				door.AddComponent<SceneBehaviour_ResetTransform>();
				door.AddComponent<SceneBehaviour_ResetPhysic2D_IsKinematic>();
				door.AddComponent<SceneBehaviour_ResetActivation>();
			};
			controller.LaunchChapter(2, 1);
			GameHost.PlayTransition();

			door.transform.localPosition = new Vector3(5f, 5f, 0f);
			door.GetComponent<Rigidbody2D>().isKinematic = false;
			door.SetActive(false);

			// The same door object is read after the restart: its three reset behaviours put back
			// the position, kinematic flag and activation it had at load.
			controller.RestartChapter();
			GameHost.PlayTransition();
			Assert.True(door.activeSelf);
			Assert.Equal(new Vector3(1f, 2f, 0f), door.transform.localPosition);
			Assert.True(door.GetComponent<Rigidbody2D>().isKinematic);
		}
	}
}
