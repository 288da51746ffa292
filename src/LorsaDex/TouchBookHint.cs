/*
 * Shows a localized hint that tells the player to touch the book to open it or to close it,
 * matching the book's Opened state. The caption is set once in Awake and again on every onOpenBook
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/TouchBookHint")]
    public class TouchBookHint : MonoBehaviour 
    {
        public BookOpenController bookOpenController;
        public Text textComponent;
        public Animator animator;

        #region Private Area

        void Awake()
        {
            bookOpenController.onOpenBook += OnOpenBook;
            UpdateCaption();
        }

        void OnDestroy()
        {
            if (bookOpenController != null) {
                bookOpenController.onOpenBook -= OnOpenBook;
            }
        }

        void OnOpenBook(bool open)
        {
            UpdateCaption();
        }

        void UpdateCaption()
        {
            // Reads Opened rather than the event argument. The two match because ToggleOpen flips
            // the flag before raising the event.
            if (bookOpenController.Opened) {
                textComponent.text = UniLocalisation.Localisation.GetString("MainMenu_TouchToClose");
            }
            else {
                textComponent.text = UniLocalisation.Localisation.GetString("MainMenu_TouchToOpen");
            }
        }
        #endregion Private Area
    } // TouchBookHint
} // namespace LorsaDex
