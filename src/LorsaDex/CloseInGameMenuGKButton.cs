/*
 * Same as the UI close button but built on gkButtonHandler_OnDown; it calls Close on the assigned
 * InGameMenuController.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class close the InGame menu
     */
    [AddComponentMenu("LorsaDex/CloseInGameMenuGKButton")]
    public class CloseInGameMenuGKButton : gkButtonHandler_OnDown
    {
        public InGameMenuController menuController;

        protected override void OnButtonEvent()
        {
            menuController.Close();
        }
    }
}
