/*
 * Sets each book's completion and discovery state from saved progress when the menu loads. When
 * the saved last completed story lags behind, it records the new one and plays a timed reveal.
 * Awake assigns the states and may start the coroutine, and Start focuses the scroll view on the
 * last book. The coroutine plays the completion and then the discovery animation and may show a
 * rating prompt. OnDestroy stops the coroutine if it is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/BookCompletionManager")]
	public class BookCompletionManager : MonoBehaviour
	{
		public List<Book> books;
		public selsavio.ActivationSelector selector;
		public BookScrollViewController bookScrollViewController;

		Coroutine completionSequence;

		void Awake()
		{
			int bookIndex = GameSave.MaxStoryIndex;
			bool justCompletedBook = false;
			int lastCompletedBookIndex = GameSave.LastCompletedStoryIndex;

			// The completed story is taken to be the one before MaxStoryIndex; if the save lags,
			// it is raised and written back. Example: MaxStoryIndex 4 and LastCompletedStoryIndex
			// 2 give 3, with justCompletedBook true.
			if (lastCompletedBookIndex < bookIndex - 1)
			{
				lastCompletedBookIndex = bookIndex - 1;
				GameSave.LastCompletedStoryIndex = lastCompletedBookIndex;
				justCompletedBook = true;
			}

			selector.SelectedIndex = bookIndex - 2;
	
			Book bookCompleted = null;
			Book nextBook = null;
			// The counter is incremented before use, so books[0] is story 2. With last completed
			// 3, books[0] is Completed, books[1] is JustCompleted and books[2] is JustDiscovered;
			// books[2] and all later books are InProgress.
			int storyIndex = 1;
			foreach (var book in books)
			{
				storyIndex++;
				if (storyIndex < lastCompletedBookIndex)
				{
					book.completionController.State = BookCompletionController.EState.Completed;
				}
				else if (storyIndex == lastCompletedBookIndex)
				{
					if (justCompletedBook)
					{
						book.completionController.State = BookCompletionController.EState.JustCompleted;
						bookCompleted = book;
					}
					else
					{
						book.completionController.State = BookCompletionController.EState.Completed;
					}
				}
				else
				{
					if (storyIndex == lastCompletedBookIndex + 1 && justCompletedBook)
					{
						if (book.discoveringController != null)
							book.discoveringController.State = BookDiscoveringController.EState.JustDiscovered;
						nextBook = book;
					}
					book.completionController.State = BookCompletionController.EState.InProgress;
				}
			}

			if (justCompletedBook)
			{
				LaunchCompletionSequence(bookCompleted, nextBook);
			}
		}

		void Start()
		{
			bookScrollViewController.FocusLastBook();
		}

		void OnDestroy()
		{
			if (completionSequence != null)
			{
				StopCoroutine(completionSequence);
				completionSequence = null;
			}
		}

		#region completion sequence

		void LaunchCompletionSequence(Book bookCompleted, Book nextBook)
		{
			completionSequence = StartCoroutine(DoCompletionSequence(bookCompleted, nextBook));
		}

		/// <summary>
		/// Keeps the scroll view on the last book while it waits 2 s before each animation and 5 s
		/// after the discovery. The rating prompt then depends on the saved last completed story
		/// index.
		/// </summary>
		IEnumerator DoCompletionSequence(Book bookCompleted, Book nextBook)
		{
			bookScrollViewController.TargetLastBook = true;

			if (bookCompleted != null)
			{
				yield return new WaitForSeconds(2);
				bookCompleted.completionController.PlayCompletionAnimation();
			}

			if (nextBook != null && nextBook.discoveringController != null)
			{
				yield return new WaitForSeconds(2);
				nextBook.discoveringController.PlayDiscoveringAnimation();

				yield return new WaitForSeconds(5);
				if (GameSave.LastCompletedStoryIndex == 2)
				{
					if (GameSave.IsCompleted(2, 0) && GameSave.IsCompleted(2, 1) && GameSave.IsCompleted(2, 2))
					{
						ShowRatePopUp();
					}
				}
				else if (GameSave.LastCompletedStoryIndex == 4)
				{
					ShowRatePopUp();
				}
			}
			else if (GameSave.LastCompletedStoryIndex == 6)
			{
				yield return new WaitForSeconds(2);
				ShowRatePopUp();
			}

			bookScrollViewController.TargetLastBook = false;
			yield return 0;
		}

		void ShowRatePopUp()
		{
			PaperPlaneTools.RateBox.Instance.Show();
		}

		#endregion
	}
}
