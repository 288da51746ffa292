/*
 * On click, returns to the menu once the saved MaxStoryIndex is at least 2, and otherwise quits
 * the application.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ChapterCancelButton")]
    public class ChapterCancelButton : gkButtonHandler_OnClick
    {
        public bool CanReturnToMenu
        {
            get
            {
                // For example, a MaxStoryIndex of 1 makes the button quit, while 2 or more sends
                // the player back through ForceBackToMenu.
                if (GameSave.MaxStoryIndex >= 2) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
        
        protected override void OnButtonEvent()
        {
            if (CanReturnToMenu) {
                SceneController.Instance.ForceBackToMenu();
            }
            else {
                ApplicationUtility.Quit();
            }
        }
    } // ChapterCancelButton
} // namespace LorsaDex
