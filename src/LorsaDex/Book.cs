/*
 * Represents one story book on the menu: it tells whether saved progress stands at the very start
 * of its story, and launches that story from chapter 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Book")]
	public class Book : MonoBehaviour
	{
		public BookCompletionController completionController;
		public BookDiscoveringController discoveringController;

		public int storyIndex;

		public bool FirstRead
		{
			get
			{
				return GameSave.MaxStoryIndex == storyIndex && GameSave.MaxChapterIndex <= 0;
			}
		}

		public void Launch()
		{
			SceneController.Instance.LaunchChapter(storyIndex, 0);
		}
	}
}
