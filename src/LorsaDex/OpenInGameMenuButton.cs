/*
 * UI click handler that toggles the assigned InGameMenuController; the controller still refuses to
 * open while its CanOpen is false.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class open the InGame menu
     */
    [AddComponentMenu("LorsaDex/OpenInGameMenuButton")]
    public class OpenInGameMenuButton : gkUIButtonHandler_OnClick
    {
        public InGameMenuController menuController;

        protected override void OnButtonEvent()
        {
            menuController.ToggleOpen();
        }
    }
}
