/*
 * UI click handler that calls LaunchMenu on the SceneController singleton when its button event
 * fires.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This button go to main menu
     */
    [AddComponentMenu("LorsaDex/GoToMainMenuButton")]
    public class GoToMainMenuButton : gkUIButtonHandler_OnClick
    {
        protected override void OnButtonEvent()
        {
            SceneController.Instance.LaunchMenu();
        }
    }
}
