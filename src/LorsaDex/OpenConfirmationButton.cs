using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class open the confirmation button
     */
    [AddComponentMenu("LorsaDex/OpenConfirmationButton")]
    public class OpenConfirmationButton : gkUIButtonHandler_OnClick
    {
        /**
         * The confirmation button controller
         */
        public ConfirmationButtonController confirmationButtonController;

        protected override void OnButtonEvent()
        {
            confirmationButtonController.ToggleOpen();
        }
    }
}
