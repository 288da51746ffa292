/*
 * Lets one book in the menu open and close its chapter list, with at most one book open at a time.
 * ToggleOpen either launches an unread book straight away, or it flips the open flag, reports the
 * change to BookOpenControllerManager, plays the open or close sound and raises two events: the
 * per-instance onOpenBook and a static event shared by every book. Each instance listens to the
 * static event and closes itself when another book opens. The cancel button closes the book if it
 * is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using selsavio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/BookOpenController")]
    public class BookOpenController : MonoBehaviour
    {
        public System.Action<bool> onOpenBook;
        public UniAudio.SoundAsset openSound;
        public UniAudio.SoundAsset closeSound;

        public gkButton cancelButton;

        public bool Opened { get { return opened; } }

        public void ToggleOpen()
        {
            // A FirstRead book is launched instead of opened, so its open flag, sounds and events
            // are left untouched.
            if (book.FirstRead) {
                book.Launch();
                return;
            }

            opened = !opened;
            // The manager reads Opened, so the flag must be flipped before this call.
            BookOpenControllerManager.Instance.NotifyToggleOpen(this);

            if (opened) {
                UniAudio.AudioManager.Instance.PlaySound(openSound, 1f);
            }
            else {
                UniAudio.AudioManager.Instance.PlaySound(closeSound, 1f);
            }

            if (onOpenBook != null) {
                onOpenBook(opened);
            }
            // Any other book that is open reacts by calling its own ToggleOpen. That call raises
            // this event again with false, which every book ignores.
            if (onOpenBook_Global != null) {
                onOpenBook_Global(opened, this);
            }
        }

        #region Private Area

        static System.Action<bool, BookOpenController> onOpenBook_Global;

        Book book;
        bool opened;
        static int bookOpenedCount;

        void Awake()
        {
            // The handler is added to a static delegate, so it must be removed in OnDestroy or the
            // destroyed book would keep being called.
            onOpenBook_Global += OnOpenBook_Global;
            book = GetComponent<Book>();
            cancelButton.onClick += OnCancel;
        }

        void OnDestroy()
        {
            onOpenBook_Global -= OnOpenBook_Global;
            if (cancelButton != null) {
                cancelButton.onClick -= OnCancel;
            }
        }

        void OnOpenBook_Global(bool otherBookOpened, BookOpenController otherBook)
        {
            if (otherBook == this) {
                return;
            }

            if (otherBookOpened && opened) {
                ToggleOpen();
            }
        }

        void OnCancel()
        {
            if (opened) {
                ToggleOpen();
            }
        }

        #endregion Private Area
    } // BookOpenController
} // namespace LorsaDex
