/*
 * Stores story and chapter progress in PlayerPrefs through the static GameSave. It also offers an
 * editor-only component that can overwrite that save from inspector values on Awake, or mirror it
 * into inspector fields every frame. GameSave tracks a current and a maximum story and chapter
 * index, the last completed story, and a per-chapter completed flag.
 * SetCurrentStoryAndChapterIndex moves the current position and raises the maximum with it, while
 * SetMaxStoryAndChapterIndex sets the maximum directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Edition_GameSave")]
	public class Edition_GameSave : MonoBehaviour
	{
		[Serializable]
		public class StoryAndChapter
		{
			public int	story;
			public int	chapter;
		}

		public bool				overrideSave					= false;

		public int				chapterIndex;
		public int				maxChapterIndex;

		public bool				watchSave						= false;
		public int				watch_storyIndex;
		public int				watch_chapterIndex;
		public int				watch_maxStoryIndex;
		public int				watch_maxChapterIndex;
		public int				watch_lastCompletedStoryIndex;

		public int				storyIndex						= 2;
		public int				maxStoryIndex					= 2;
		public int				lastCompletedStoryIndex			= 1;

		public List<StoryAndChapter>	completedChapters		= new List<StoryAndChapter>();


		void Awake()
		{
			// && binds tighter than ||, so the object is destroyed outside the editor, or when
			// neither overrideSave nor watchSave is set.
			if (overrideSave == false && watchSave == false ||
				Application.isEditor == false)
			{
				Destroy(gameObject);
				return ;
			}

			if (overrideSave == true)
			{
				// Clear wipes every PlayerPrefs key first. SetMaxStoryAndChapterIndex then runs
				// after SetCurrentStoryAndChapterIndex, so the inspector's maximum replaces
				// whatever maximum the current index raised.
				GameSave.Clear();
				GameSave.SetCurrentStoryAndChapterIndex(storyIndex, chapterIndex);
				GameSave.SetMaxStoryAndChapterIndex(maxStoryIndex, maxChapterIndex);
				GameSave.LastCompletedStoryIndex		= lastCompletedStoryIndex;
				
				foreach (var completedChapter in completedChapters)
				{
					GameSave.SetCompleted(completedChapter.story, completedChapter.chapter);
				}
			}
		}

		void Update()
		{
			// Mirrors the saved values into the watch fields on every frame.
			if (watchSave == true)
			{
				watch_storyIndex						= GameSave.StoryIndex;
				watch_chapterIndex						= GameSave.ChapterIndex;
				watch_maxStoryIndex						= GameSave.MaxStoryIndex;
				watch_maxChapterIndex					= GameSave.MaxChapterIndex;
				watch_lastCompletedStoryIndex			= GameSave.LastCompletedStoryIndex;
			}
		}
	}

	public static class GameSave
	{
		static string	storyIndexSaveKeyName			= "GameSave_StoryIndex";
		static string	chapterIndexSaveKeyName			= "GameSave_SceneControllerEditor_ChapterIndex";
		static string	maxStoryIndexSaveKeyName		= "GameSave_MaxStoryIndex";
		static string	maxChapterIndexSaveKeyName		= "GameSave_SceneControllerEditor_MaxChapterIndex";
		static string	isCompletedSaveKeyName			= "GameSave_SceneControllerEditor_IsCompleted_Chapter";
		static string	lastCompletedStoryIndexSaveKeyName		= "GameSave_BookCompletionManager_LastCompletedStoryIndex";

		#region VIRTUAL SAVE

		/// <summary>
		/// Returns false, so every NoSave guard below falls through to PlayerPrefs.
		/// </summary>
		public static bool		NoSave
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region PUBLIC_GET
		/// <summary>
		/// Each getter returns 0 when its key has never been written.
		/// </summary>
		public static int		StoryIndex
		{
			get
			{
				if (NoSave)
					return 0;
				return PlayerPrefs.GetInt(storyIndexSaveKeyName, 0);
			}
		}
		public static int		ChapterIndex
		{
			get
			{
				if (NoSave)
					return 0;
				return PlayerPrefs.GetInt(chapterIndexSaveKeyName, 0);
			}
		}
		public static int		MaxStoryIndex
		{
			get
			{
				if (NoSave)
					return 0;
				return PlayerPrefs.GetInt(maxStoryIndexSaveKeyName, 0);
			}
		}
		public static int		MaxChapterIndex
		{
			get
			{
				if (NoSave)
					return 0;
				return PlayerPrefs.GetInt(maxChapterIndexSaveKeyName, 0);
			}
		}
		public static int		LastCompletedStoryIndex
		{
			get
			{
				return PlayerPrefs.GetInt(lastCompletedStoryIndexSaveKeyName, 0);
			}
			set
			{
				PlayerPrefs.SetInt(lastCompletedStoryIndexSaveKeyName, value);
			}
		}

		#endregion

		#region PRIVATE_SET
		private static int		_StoryIndex
		{
			set
			{
				if (NoSave)
					return ;
				
				PlayerPrefs.SetInt(storyIndexSaveKeyName, value);
			}
		}
		private static int		_ChapterIndex
		{
			set
			{
				if (NoSave)
					return ;
				
				PlayerPrefs.SetInt(chapterIndexSaveKeyName, value);
			}
		}
		private static int		_MaxStoryIndex
		{
			set
			{
				if (NoSave)
					return ;
				
				PlayerPrefs.SetInt(maxStoryIndexSaveKeyName, value);
			}
		}
		private static int		_MaxChapterIndex
		{
			set
			{
				if (NoSave)
					return ;
				
				PlayerPrefs.SetInt(maxChapterIndexSaveKeyName, value);
			}
		}
		#endregion
		
		private static string	GetIsCompletedSaveKeyName(int story, int chapter)
		{
			// The key is the completed prefix followed by story, an underscore and chapter; story
			// 2, chapter 5 appends "2_5".
			return isCompletedSaveKeyName + story + "_"+ chapter;
		}
		public static bool		IsCompleted(int story, int chapter)
		{
			// True only when the stored value is 1; a chapter never marked reads 0 and counts as
			// not completed.
			return PlayerPrefs.GetInt(GetIsCompletedSaveKeyName(story, chapter), 0) == 1;
		}
		public static void		SetCompleted(int story, int chapter)
		{
			PlayerPrefs.SetInt(GetIsCompletedSaveKeyName(story, chapter), 1);
		}
		public static void		CompletedGame()
		{
			// Sets the maximum to story 7, chapter 0, without touching the current indices.
			_MaxStoryIndex				= 7;
			_MaxChapterIndex			= 0;
		}

		public static void			SetCurrentStoryAndChapterIndex(int story, int chapter)
		{
			if (NoSave)
				return ;
			
			_StoryIndex							= story;
			_ChapterIndex						= chapter;

			// With maximum (2, 3), calling (3, 1) raises the maximum to (3, 0). The second check
			// rereads MaxStoryIndex, finds story 3 equal, and raises the chapter to 1. Calling (2,
			// 1) changes no maximum.
			if (story > MaxStoryIndex)
			{
				_MaxStoryIndex					= story;
				_MaxChapterIndex				= 0;
			}
			if (story == MaxStoryIndex && chapter > MaxChapterIndex)
				_MaxChapterIndex				= chapter;
		}

		public static void			SetMaxStoryAndChapterIndex(int story, int chapter)
		{
			if (NoSave)
				return ;
			
			_MaxStoryIndex						= story;
			_MaxChapterIndex					= chapter;
		}
		
		public static void	Clear()
		{
			// DeleteAll removes every PlayerPrefs key, including ones not written by GameSave.
			PlayerPrefs.DeleteAll();
		}
		
	}
}
