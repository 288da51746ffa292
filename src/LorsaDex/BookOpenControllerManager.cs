/*
 * Tracks which books are open and makes the cancel button quit the application when none is. The
 * first instance becomes the static Instance, and any later instance destroys its own game object.
 * Each BookOpenController reports every toggle through NotifyToggleOpen after changing its Opened
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/BookOpenControllerManager")]
    public class BookOpenControllerManager : MonoBehaviour
    {
        public gkButton cancelButton;

        public static BookOpenControllerManager Instance { get { return instance; } }

        /// <summary>
        /// Reads book.Opened, so callers must update it first. Because the set is a HashSet, adding
        /// a book twice or removing one that is absent changes nothing.
        /// </summary>
        public void NotifyToggleOpen(BookOpenController book)
        {
            if (book.Opened) {
                openedBooks.Add(book);
            }
            else {
                openedBooks.Remove(book);
            }
        }

        #region Private Area

        static BookOpenControllerManager instance;
        HashSet<BookOpenController> openedBooks = new HashSet<BookOpenController>();

        void Awake()
        {
            if (instance == null) {
                instance = this;
            }
            else {
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                // Returning here skips the cancel subscription, so a duplicate that destroys
                // itself leaves no handler behind.
                return;
            }

            cancelButton.onClick += OnCancel;
        }

        void OnDestroy()
        {
            if (instance == this) {
                instance = null;
            }
            if (cancelButton != null) {
                cancelButton.onClick -= OnCancel;
            }
        }

        void OnCancel()
        {
            // Quits only when the set is empty, that is, when every reported book is closed.
            if (openedBooks.Count <= 0) {
                ApplicationUtility.Quit();
            }
        }

        #endregion Private Area
    } // BookOpenControllerManager
} // namespace LorsaDex
