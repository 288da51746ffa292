/*
 * UI click handler that calls Skip on the SceneController singleton when its button event fires.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This button skip the level
     */
    [AddComponentMenu("LorsaDex/SkipButton")]
    public class SkipButton : gkUIButtonHandler_OnClick
    {
        protected override void OnButtonEvent()
        {
            SceneController.Instance.Skip();
        }
    }
}
