/*
 * Builds stories and chapters from the scene group's scene names, keeps the current book state and
 * story and chapter indices, and shows or hides scenes to match them. Setting BookState,
 * StoryIndex or ChapterIndex through their properties runs UpdateSceneActivation at once. The
 * Launch methods write the fields directly and pass the activation step to
 * MenuTransitionController as the transition's first callback. Loads, unloads and reloads are
 * queued and carried out by Update, which activates and starts each new scene once it reports
 * loaded. Starting a scene broadcasts OnStartLevel to its roots and notifies the SceneBehaviours
 * registered for it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using UniSceneManagement;

namespace LorsaDex
{
	/// <summary>
	/// Runs in edit mode too, so Awake, Start and Update also run outside play; loading, reloading
	/// and start notifications are therefore guarded by Application.isPlaying.
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/SceneController")]
	public class SceneController : MonoBehaviour
	{
		// [Static Members]
	
		public static Action onChapterQuit;

		/// <summary>
		/// Set by the first Awake and cleared only by that same object's OnDestroy; in play mode
		/// later copies destroy their game object.
		/// </summary>
		private static SceneController instance;

		
		// [Editor Members]
		
		private EBookState bookState;
		/// <summary>
		/// Index into stories; UpdateSceneActivation clamps it to 0..StoryCount-1.
		/// </summary>
		private int storyIndex;
		/// <summary>
		/// Index into the current story's chapters, clamped in UpdateSceneActivation against that
		/// story only.
		/// </summary>
		private int chapterIndex;
		
		// [Old Members]
		
		// --Private--
		
		private bool chapterEnd;
		/// <summary>
		/// True from RestoreGame until the next chapter end.
		/// </summary>
		private bool justRestoredGameSave;
		
		/// <summary>
		/// Step passed to RestartChapter, kept until OnRestartChapterEnd reads it and resets it to
		/// 0.
		/// </summary>
		private int restartStep;
		
		private List<Story> stories = new List<Story>();
		
		/// <summary>
		/// Behaviours per scene, filled by Register; NotifyStartScene calls every behaviour in a
		/// scene's set when that scene starts.
		/// </summary>
		selsavio.gkMultiValueDictionary<Scene, SceneBehaviour> behavioursByScene = new selsavio.gkMultiValueDictionary<Scene, SceneBehaviour>();
		
		/// <summary>
		/// Scene names whose additive load was requested; Update keeps each one until the scene
		/// reports loaded, then activates, focuses and starts it.
		/// </summary>
		List<string> scenes_JustLoaded = new List<string>();
		/// <summary>
		/// Names queued by ActiveScene in runtime-only mode for scenes to hide; Update stops and
		/// unloads them and clears the list every frame.
		/// </summary>
		List<string> scenes_ToUnload = new List<string>();
		/// <summary>
		/// Scenes activated in place during the current UpdateSceneActivation pass; they are
		/// started at the end of that pass.
		/// </summary>
		List<Scene> scenes_Active = new List<Scene>();
		/// <summary>
		/// Scenes started since the last activation pass: cleared by UpdateSceneActivation, reduced
		/// by StopScene, read by SceneStarted and OnRestartChapter.
		/// </summary>
		HashSet<Scene> scenes_Started = new HashSet<Scene>();
		/// <summary>
		/// Only grows, so Add returns true just on a scene's first start, which gives
		/// NotifyStartScene its firstStart flag.
		/// </summary>
		HashSet<Scene> scenes_StartedOnce = new HashSet<Scene>();
		
		/// <summary>
		/// Names to load afresh; Update unloads each one if it is loaded, loads it additively and
		/// hands it to scenes_JustLoaded.
		/// </summary>
		List<string> scenes_ToReload = new List<string>();
		
		/// <summary>
		/// True until the first activation pass ends; on that pass already-loaded scenes are
		/// toggled in place rather than reloaded.
		/// </summary>
		bool firstActivation = true;
		
		// [Properties]
		
		// Properties: Public
		
		public static SceneController Instance { get { return instance; } }
		
		public bool ChapterEnd { get { return chapterEnd; } }

		public static string InterludeScreenSceneName { get { return "[03]InterludeScreen"; } }

		public bool JustRestoredGameSave { get { return justRestoredGameSave; } }

		public List<Story> Stories { get { return stories; } }
		public int StoryCount { get { return stories.Count; } }

		/// <summary>
		/// Each setter reactivates scenes only when the value changes, so assigning the current
		/// value does nothing.
		/// </summary>
		public EBookState BookState
		{
			get { return bookState; }
			set
			{
				if (bookState != value)
				{
					bookState = value;

					UpdateSceneActivation();
				}
			}
		}

		public int StoryIndex
		{
			get { return storyIndex; }
			set
			{
				if (storyIndex != value)
				{
					storyIndex = value;

					UpdateSceneActivation();
				}
			}
		}

		public int ChapterIndex
		{
			get { return chapterIndex; }
			set 
			{
				if (chapterIndex != value)
				{
					chapterIndex = value;

					UpdateSceneActivation();
				}
			}
		}

		/// <summary>
		/// Null when there are no stories or StoryIndex is negative; an index past the end falls
		/// back to the last story, e.g. index 5 with 3 stories returns stories[2].
		/// </summary>
		public Story CurrentStory
		{
			get
			{
				if (stories == null || stories.Count <= 0 || StoryIndex < 0)
				{
					return null;
				}

				var index = Mathf.Clamp(StoryIndex, 0, stories.Count - 1);

				return stories[index];
			}
		}

		/// <summary>
		/// Null when there is no story or it has no chapters; ChapterIndex is clamped into range,
		/// so -1 gives the first chapter and too large an index gives the last.
		/// </summary>
		public Chapter CurrentChapter
		{
			get
			{
				var story = CurrentStory;

				if (story == null || story.chapters == null || story.chapters.Count <= 0)
				{
					return null;
				}

				var index = Mathf.Clamp(ChapterIndex, 0, story.chapters.Count - 1);

				return story.chapters[index];
			}
		}
		
		// [Unity Methods]

		// Unity Methods: Private
		
		void Awake()
		{
			// In edit mode a second instance is kept and does not replace the existing one.
			if (instance == null)
			{
				instance = this;
			}
			else if (Application.isPlaying)
			{
				Debug.LogWarning("A singleton can only be instantiated once!");

				Destroy(this.gameObject);

				return;
			}
		}
		
		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
		
		/// <summary>
		/// Stories must exist before InitialiseBook reads CurrentChapter and before
		/// UpdateSceneActivation walks them. A fade-in is launched here only for a chapter that
		/// skips its interlude, and its end tells ChapterStateManager the chapter has faded in.
		/// </summary>
		void Start()
		{
			SaveStories();
			
			var launchAnimation = InitialiseBook();

			UpdateSceneActivation();
			
			if (Application.isPlaying && launchAnimation)
			{
				MenuTransitionController.Instance.LaunchTransition(null, OnLaunchBookCompleted, MenuTransitionController.ETransitionType.FadeIn, false);
			}
		}
		
		void Update()
		{
			if (Application.isPlaying)
			{
				// A scene that is not yet valid or loaded is skipped and retried next frame;
				// loaded ones are activated with focus, started and removed.
				if (scenes_JustLoaded.Count > 0)
				{
					List<int> toRemove = new List<int>();
					
					for (int i = 0 ; i < scenes_JustLoaded.Count ; ++i)
					{
						var curScene = scenes_JustLoaded[i];
							
						var scene = SceneManager.GetSceneByName(curScene);
						
						if (!scene.IsValid() || !scene.isLoaded)
						{
							continue;
						}
						
						ActiveScene(scene, true, true);
						
						StartScene(scene);
						
						toRemove.Add(i);
					}
					
					// Indices were gathered in ascending order, so removing from the last keeps
					// the earlier ones valid, e.g. [0, 2] removes 2 and then 0.
					for (int i = toRemove.Count - 1 ; i >= 0 ; --i)
					{
						scenes_JustLoaded.RemoveAt(toRemove[i]);
					}
				}
				
				// Each loaded scene leaves the started set before it is unloaded; names that are
				// not loaded are discarded when the list is cleared.
				for (int i = scenes_ToUnload.Count - 1 ; i >= 0 ; --i)
				{
					var curScene = scenes_ToUnload[i];
					
					var scene = SceneManager.GetSceneByName(curScene);
					
					if (!scene.IsValid() || !scene.isLoaded)
					{
						continue;
					}

					StopScene(scene);
					
					SceneManager.UnloadScene(curScene);
					
					Resources.UnloadUnusedAssets();
				}
				
				scenes_ToUnload.Clear();

				// A loaded scene is unloaded first so the additive load brings in a fresh copy,
				// which the scenes_JustLoaded pass of a later frame then handles.
				for (int i = 0 ; i < scenes_ToReload.Count ; ++i)
				{
					var curScene = scenes_ToReload[i];
					
					var scene = SceneManager.GetSceneByName(curScene);
					
					if (scene.IsValid() && scene.isLoaded)
					{
						SceneManager.UnloadScene(curScene);
					}
					
					SceneManager.LoadScene (curScene, LoadSceneMode.Additive);
					
					scenes_JustLoaded.Add(curScene);
				}
				
				scenes_ToReload.Clear();
			}
		}
		
		// [Methods]

		// Methods: Public: ChapterTransition
		
		public void ReloadChapter()
		{
			if (MenuTransitionController.Instance.InProgress)
			{
				return;
			}

			bookState = EBookState.Story;

			MenuTransitionController.Instance.LaunchTransition(_ReloadChapter, OnLaunchStoryTransitionEnd, MenuTransitionController.ETransitionType.FadeOutThenIn, true);
			AudioStateManager.Instance.FadeOutThenInFromChapterToChapter();
		}
		
		/// <summary>
		/// OnRestartChapter re-sends start notifications to the started scenes without reloading
		/// them and restarts StepController at restartStep; OnRestartChapterEnd reports a full
		/// restart (restartStep 0 or less) to ChapterStateManager.
		/// </summary>
		public void RestartChapter(int restartStep = 0)
		{
			this.restartStep = restartStep;

			MenuTransitionController.Instance.LaunchTransition(OnRestartChapter, OnRestartChapterEnd, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}

		// Methods: Public: SceneBehaviour

		public void Register(SceneBehaviour behaviour)
		{
			behavioursByScene.Add(behaviour.Scene, behaviour);
		}

		public void Unregister(SceneBehaviour behaviour)
		{
			HashSet<SceneBehaviour> cont;

			if (behavioursByScene.TryGetValue(behaviour.Scene, out cont))
			{
				cont.Remove(behaviour);
			}
		}

		/// <summary>
		/// True only after StartScene for the behaviour's scene and until the next activation pass
		/// or StopScene.
		/// </summary>
		public bool SceneStarted(SceneBehaviour behaviour)
		{
			return scenes_Started.Contains( behaviour.Scene );
		}

		// Methods: Public: Chapter

		public void SetChapter(int storyIndex, int chapterIndex)
		{
			// Changes both indices with at most one activation pass, where setting the two
			// properties could run two.
			var forceUpdateActivation = false;
			if (this.storyIndex != storyIndex)
			{
				this.storyIndex = storyIndex;
				forceUpdateActivation = true;
			}

			if (this.chapterIndex != chapterIndex)
			{
				this.chapterIndex = chapterIndex;
				forceUpdateActivation = true;
			}

			if (forceUpdateActivation)
			{
				UpdateSceneActivation();
			}
		}

		// Methods: Public: Transition
		
		public void LaunchGame()
		{
			LaunchStory(1);
		}

		/// <summary>
		/// With StoryCount 4: from story 1 the next is 2, launched at once; from 2 the index
		/// becomes 3, which is saved with chapter 0 before returning to the menu; from 3 it reaches
		/// 4, so the game is marked complete and credits run.
		/// </summary>
		public void LaunchNextStory()
		{
			storyIndex += 1;

			if (storyIndex >= StoryCount)
			{
				GameSave.CompletedGame();
				LaunchCredits();
			} 
			else if (storyIndex <= 2)
			{
				LaunchStory(storyIndex);
			}
			else
			{
				chapterIndex = 0;
				SaveGame();
				LaunchMenu();
			}
		}

		public void ReloadGame()
		{
			UniSceneManager.Instance.RestartApplication();
		}

		/// <summary>
		/// Resets to story 1, chapter 0 without saving; the callback clears the interlude state and
		/// reactivates scenes.
		/// </summary>
		public void LaunchSplash()
		{
			bookState = EBookState.Story;

			storyIndex = 1;
			chapterIndex = 0;

			MenuTransitionController.Instance.LaunchTransition(_LaunchSplash, null, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}

		private void _LaunchSplash()
		{
			InterludeStateManager.Instance.SetState(EInterludeState.None, EInterludeTransitionType.Transition);

			UpdateSceneActivation();
		}

		/// <summary>
		/// Unlike LaunchMenu, it runs even while a transition is in progress and passes true as the
		/// transition's last argument; onChapterQuit fires here and again in _LaunchMenu.
		/// </summary>
		public void ForceBackToMenu()
		{
			OnChapterQuit();

			bookState = EBookState.Menu;
			
			storyIndex = 1;
			chapterIndex = 0;

			AudioStateManager.Instance.State = AudioStateManager.EState.Menu;

			MenuTransitionController.Instance.LaunchTransition(_LaunchMenu, null, MenuTransitionController.ETransitionType.FadeOutThenIn, true);
		}
		/// <summary>
		/// Ignored while a transition runs. The indices are reset without saving, so the saved
		/// position is kept.
		/// </summary>
		public void LaunchMenu()
		{
			if (MenuTransitionController.Instance.InProgress)
			{
				return;
			}

			bookState = EBookState.Menu;
			
			storyIndex = 1;
			chapterIndex = 0;

			AudioStateManager.Instance.State = AudioStateManager.EState.Menu;

			MenuTransitionController.Instance.LaunchTransition(_LaunchMenu, null, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}
		
		public void LaunchCredits()
		{
			bookState = EBookState.Credits;
			
			storyIndex = 1;
			chapterIndex = 0;

			MenuTransitionController.Instance.LaunchTransition(_LaunchCredits, null, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}

		private void _LaunchMenu()
		{
			OnChapterQuit();

			InterludeStateManager.Instance.SetState(EInterludeState.None, EInterludeTransitionType.Transition);

			UpdateSceneActivation();
		}

		private void _LaunchCredits()
		{
			OnChapterQuit();

			InterludeStateManager.Instance.SetState(EInterludeState.None, EInterludeTransitionType.Transition);

			UpdateSceneActivation();
		}
		
		/// <summary>
		/// Saves the new position before transitioning; only story 1 gets
		/// OnLaunchStoryTransitionEnd, which tells InterludeStateManager the interlude has ended.
		/// </summary>
		public void LaunchStory(int story)
		{
			bookState = EBookState.Story;
			
			storyIndex = story;
			chapterIndex = 0;
			
			SaveGame();

			MenuTransitionController.Instance.LaunchTransition(_LaunchStory, storyIndex == 1 ? OnLaunchStoryTransitionEnd : (Action)null, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}

		public void LaunchIntro()
		{
			LaunchChapter(1, 0);
		}
		
		/// <summary>
		/// The end callback is passed exactly in the cases where _LaunchStory sets no interlude
		/// (story 1, or a chapter above 1); in the other cases the interlude set by _LaunchStory
		/// stays up.
		/// </summary>
		public void LaunchChapter(int story, int chapter)
		{
			if (MenuTransitionController.Instance.InProgress)
			{
				return;
			}

			AudioStateManager.Instance.State = AudioStateManager.EState.Chapter;

			bookState = EBookState.Story;
			
			storyIndex = story;
			chapterIndex = chapter;
			
			SaveGame();

			if (storyIndex == 1 || chapterIndex > 1)
			{
				MenuTransitionController.Instance.LaunchTransition(_LaunchStory, OnLaunchStoryTransitionEnd, MenuTransitionController.ETransitionType.FadeOutThenIn, true);
			}
			else
			{
				MenuTransitionController.Instance.LaunchTransition(_LaunchStory, null, MenuTransitionController.ETransitionType.FadeOutThenIn, true);
			}
		}
		
		/// <summary>
		/// Picks the interlude for the new position, e.g. story 2 chapter 0 shows LaunchStory,
		/// chapter 1 shows Opening with a Launch transition, and chapter 3 shows none.
		/// </summary>
		private void _LaunchStory()
		{
			if (storyIndex == 1 || chapterIndex > 1)
			{
				InterludeStateManager.Instance.SetState(EInterludeState.None, EInterludeTransitionType.Transition);
			}
			else if (ChapterIndex == 0)
			{
				InterludeStateManager.Instance.SetState(EInterludeState.LaunchStory, EInterludeTransitionType.Transition);
			}
			else if (ChapterIndex == 1)
			{
				InterludeStateManager.Instance.SetState(EInterludeState.Opening, EInterludeTransitionType.Launch);
			}
			
			UpdateSceneActivation();
		}
		
		private void _ReloadChapter()
		{			
			OnChapterQuit(); 

			InterludeStateManager.Instance.SetState(EInterludeState.None, EInterludeTransitionType.Transition);
			
			UpdateSceneActivation();
		}
		
		// Methods: Public
		
		public void Skip()
		{
			OnChapterQuit(); 

			var fade = NotifyChapterEnd();
			if (!fade)
			{
				AudioStateManager.Instance.FadeOutThenInFromChapterToChapter();
			}
		}
		
		public void NotifyChapterCompletion()
		{
			GameSave.SetCompleted(StoryIndex, ChapterIndex);
			
			NotifyChapterEnd();
		}
		
		/// <summary>
		/// A delay of zero or less completes at once; a pending delayed call is cancelled when
		/// NotifyChapterEnd runs first.
		/// </summary>
		public void NotifyChapterCompletion(float delay)
		{
			if (delay <= 0.0f)
			{
				NotifyChapterCompletion();
				return;
			}

			Invoke("NotifyChapterCompletion", delay);
		}
		
		public void LaunchNextChapter()
		{  
			MenuTransitionController.Instance.LaunchTransition(LoadNextChapter, OnLaunchStoryTransitionEnd, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}

		/// <summary>
		/// Goes through the ChapterIndex property, so the increment reactivates scenes before the
		/// new position is saved.
		/// </summary>
		public void LoadNextChapter()
		{
			ChapterIndex += 1;
			
			SaveGame();
		}
		
		// Methods: Public: Debug
		
		public void ForceUpdateSceneActivation()
		{
			UpdateSceneActivation();
		}

		// Methods: Private: Events

		private void OnChapterQuit()
		{
			if (onChapterQuit != null)
			{
				onChapterQuit();
			}
		}
		
		private void OnLaunchStoryTransitionEnd()
		{
			InterludeStateManager.Instance.NotifyInterludeEnd();
		}
		
		// Methods: Private
		
		private bool NotifyChapterEnd()
		{
			var result = false;

			justRestoredGameSave = false;
			chapterEnd = true;
			
			if (bookState != EBookState.Story)
			{
				return result;
			}
			
			CancelInvoke("NotifyChapterCompletion");
			
			if (chapterIndex + 1 >= CurrentStory.ChapterCount)
			{
				LaunchNextStory();
				result = true;
			}
			else if (CurrentChapter.skipInterlude)
			{
				LaunchNextChapter();
			}
			else if (chapterIndex == 0)
			{
				InterludeStateManager.Instance.SetState(EInterludeState.Opening, EInterludeTransitionType.Transition);
			}
			else
			{
				InterludeStateManager.Instance.SetState(EInterludeState.Interlude, EInterludeTransitionType.Transition);
			}

			return result;
		}
		
		/// <summary>
		/// Once GameSave.MaxStoryIndex is 2 or more, positions in stories below 2 are not saved,
		/// e.g. MaxStoryIndex 3 and StoryIndex 1 keeps the saved position.
		/// </summary>
		void SaveGame()
		{
			if (GameSave.MaxStoryIndex >= 2 && StoryIndex < 2)
			{
				// Don't save...
				return;
			}

			GameSave.SetCurrentStoryAndChapterIndex(storyIndex, chapterIndex);
		}
		
		void ResetSaveGame()
		{
			GameSave.SetCurrentStoryAndChapterIndex(1, 0);
		}
		
		/// <summary>
		/// Reads the saved position into the fields without reactivating scenes. A story of 0 or
		/// less becomes story 1, chapter 0, and story 1 chapters up to 8 restart at chapter 0, e.g.
		/// 1/5 becomes 1/0 while 1/9 is kept.
		/// </summary>
		void RestoreGame()
		{
			justRestoredGameSave = true;

			storyIndex = GameSave.StoryIndex;
			chapterIndex = GameSave.ChapterIndex;

			if (storyIndex <= 0)
			{
				storyIndex = 1;
				chapterIndex = 0;
			}
			else if (storyIndex == 1 && chapterIndex <= 8)
			{
				chapterIndex = 0;
			}
		}

		/// <summary>
		/// Writes bookState directly because Start runs UpdateSceneActivation afterwards. Returns
		/// true only for a chapter that skips its interlude; otherwise it picks LaunchStory for
		/// chapter 0, Opening for chapter 1 and Interlude beyond that.
		/// </summary>
		private bool InitialiseBook()
		{
			var forceLaunch = false;

			bookState = EBookState.Story;
			
			RestoreGame();
			
			if (CurrentChapter.skipInterlude)
			{
				forceLaunch = true;
			}
			else if (chapterIndex == 0)
			{
				InterludeStateManager.Instance.SetState(EInterludeState.LaunchStory, EInterludeTransitionType.Transition);
			}
			else if (chapterIndex == 1)
			{
				InterludeStateManager.Instance.SetState(EInterludeState.Opening, EInterludeTransitionType.Transition);
			}
			else
			{
				InterludeStateManager.Instance.SetState(EInterludeState.Interlude, EInterludeTransitionType.Transition);
			}

			return forceLaunch;
		}
		
		private void OnLaunchBookCompleted()
		{
			ChapterStateManager.Instance.NotifyChapterFadeInComplete(true);
		}
		
		void SaveStories()
		{
			stories = GetSceneStories();
		}
		
		/// <summary>
		/// Bracketed numbers are removed from each name, which is then split at the first
		/// underscore, e.g. "[08]Forest_Night" gives story "Forest" and chapter "Night", while
		/// sceneName keeps the full name. Names without an underscore, such as "[02]Splash", are
		/// left out. Order follows the scene group, and each chapter's index is the count of
		/// chapters already in its story.
		/// </summary>
		List<Story> GetSceneStories()
		{
			var stories = new List<Story>();

			foreach (var scene in UniSceneManager.Instance.sceneGroup.scenes)
			{
				if (scene == null)
				{
					continue;
				}

				string fileName = scene.name;

				string fileNameWithoutNumbers = Regex.Replace(fileName, @"\[\d+\]", string.Empty);

				var separator = "_";

				if (fileNameWithoutNumbers.Contains(separator))
				{
					var nameParts = fileNameWithoutNumbers.Split(new string[] { separator }, 2, System.StringSplitOptions.RemoveEmptyEntries);

					var storyName = nameParts[0];
					var chapterName = nameParts[1];

					// Find story

					Story theStory = stories.Find(item => item.storyName == storyName);

					if (theStory == null)
					{
						theStory = new Story();
						theStory.storyName = storyName;

						stories.Add(theStory);
					}

					// Add chapter

					var theChapter = new Chapter();
					theChapter.chapterIndex = theStory.ChapterCount;
					theChapter.chapterName = chapterName;
					theChapter.sceneName = fileName;
					theChapter.interludeSkinAsset = scene.interludeSkinAsset;
					// The opening skin falls back to the interlude skin when none is set.
					if (scene.openingSkinAsset != null)
					{
						theChapter.openingSkinAsset = scene.openingSkinAsset;
					}
					else
					{
						theChapter.openingSkinAsset = scene.interludeSkinAsset;
					}
					theChapter.ambientColor = scene.ambientColor;
					theChapter.skipInterlude = scene.skipInterlude;
					
					theStory.chapters.Add(theChapter);
				}
			}

			return stories;
		}
		
		// Methods: Private: Anim
		
		void UpdateSceneActivation()
		{
			chapterEnd = false;

			scenes_Active.Clear();
			scenes_Started.Clear();
			
			// Static Scene
			
			ActiveScene("[02]Splash", bookState == EBookState.Splash, true, true);
			ActiveScene(InterludeScreenSceneName, true,
			            InterludeStateManager.State != EInterludeState.None);
			ActiveScene("[04]MenuTransition", true);
			
			// Scene Story Common
			
			ActiveScene("[05]ChapterCommon", bookState == EBookState.Story, false, true);

			// Scene Story
			
			ActiveScene("[06]MainMenu", bookState == EBookState.Menu, true, true);
			ActiveScene("[07]Credits", bookState == EBookState.Credits, true, true);

			// With 3 stories, an index of 7 becomes 2 and is written back to the field.
			storyIndex = Mathf.Clamp(storyIndex, 0, stories.Count - 1);
			
			var curStory = 0;
			foreach (var story in stories)
			{
				var curChapter = 0;
				
				if (curStory == StoryIndex)
				{
					chapterIndex = Mathf.Clamp(chapterIndex, 0, story.chapters.Count - 1);
				}
				
				// Activate First for Context Awareness
				
				foreach (var chapter in story.chapters)
				{
					var activation = bookState == EBookState.Story && curStory == StoryIndex && curChapter == ChapterIndex;
					ActiveScene(chapter.sceneName, activation, InterludeStateManager.State == EInterludeState.None, true);
					if (activation)
					{
						AmbientOverride.UpdateAmbient(chapter.ambientColor);
					}
					
					++curChapter;
				}
				
				++curStory;
			}
			
			if (Application.isPlaying)
			{
				foreach (var scene in scenes_Active)
				{
					StartScene(scene);
				}
			}
			
			firstActivation = false;
		}
		
		/// <summary>
		/// In runtime-only mode a wanted scene that is not present is queued for loading, and a
		/// loaded unwanted one is queued for unloading. Otherwise only loaded scenes change: in
		/// play mode after the first pass an active reloadable scene is queued for a fresh reload,
		/// and every other case is toggled in place.
		/// </summary>
		void ActiveScene(string sceneName, bool active, bool focusIfActive = false, bool reload = false)
		{
			if (UniSceneManager.Instance != null && UniSceneManager.Instance.runtimeOnly)
			{
				if (active)
				{
					var scene = SceneManager.GetSceneByName(sceneName);

					if (!scene.IsValid())
					{
						scenes_ToReload.Add(sceneName);
						return;
					}
				}
				else
				{
					var scene = SceneManager.GetSceneByName(sceneName);
					
					if (scene.IsValid() && scene.isLoaded)
					{
						scenes_ToUnload.Add(sceneName);
						return;
					}
				}
			}

			var openedScene = SceneManager.GetSceneByName(sceneName);
			
			if (!openedScene.IsValid() || !openedScene.isLoaded)
			{
				return;
			}
			
			if (Application.isPlaying && active && reload && !firstActivation)
			{
				scenes_ToReload.Add(sceneName);
			}
			else
			{
				ActiveScene(openedScene, active, focusIfActive);
			}
		}
		
		/// <summary>
		/// Focus uses SceneManager.SetActiveScene; every root object follows active, and active
		/// scenes are recorded so the pass can start them.
		/// </summary>
		void ActiveScene(Scene scene, bool active, bool focusIfActive = false)
		{
			if (focusIfActive && active)
			{
				SceneManager.SetActiveScene(scene);
			}

			foreach (var curRoot in scene.GetRootGameObjects())
			{
				curRoot.SetActive(active);
			}
			
			if (active)
			{
				scenes_Active.Add(scene);
			}
		}

		void StartScene(Scene scene)
		{
			scenes_Started.Add(scene);
			
			NotifyStartScene(scene);
		}

		void StopScene(Scene scene)
		{
			scenes_Started.Remove(scene);
		}
		
		void NotifyStartScene(Scene scene)
		{
			// OnStartLevel(firstStart) restarts the scene's AnimationTracker parts; firstStart: first start since the scene was loaded.
			var firstStart = scenes_StartedOnce.Add(scene);
			foreach (var root in scene.GetRootGameObjects())
				root.BroadcastMessage("OnStartLevel", firstStart, SendMessageOptions.DontRequireReceiver);
			
			// Registered behaviours are notified after the broadcast to the scene's roots.
			HashSet<SceneBehaviour> behaviours;
			
			if (behavioursByScene.TryGetValue(scene, out behaviours))
			{
				foreach (var behaviour in behaviours)
				{
					behaviour.NotifyStartScene();
				}
			}
		}
		
		/// <summary>
		/// Scenes keep their objects, and firstStart is false for each because they are already in
		/// scenes_StartedOnce.
		/// </summary>
		private void OnRestartChapter()
		{
			foreach (var scene in scenes_Started)
			{
				NotifyStartScene(scene);
			}

			StepController.Instance.Restart(restartStep);
		}
		
		private void OnRestartChapterEnd()
		{
			ChapterStateManager.Instance.NotifyChapterFadeInComplete(restartStep <= 0);

			restartStep = 0;
		}
	}
}
