/*
 * UI click handler that calls Close on the assigned InGameMenuController, which closes the menu
 * even if it is already closed.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class close the InGame menu
     */
    [AddComponentMenu("LorsaDex/CloseInGameMenuButton")]
    public class CloseInGameMenuButton : gkUIButtonHandler_OnClick
    {
        public InGameMenuController menuController;

        protected override void OnButtonEvent()
        {
            menuController.Close();
        }
    }
}
