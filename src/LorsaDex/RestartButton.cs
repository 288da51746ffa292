/*
 * UI click handler that calls ReloadChapter on the SceneController singleton when its button event
 * fires.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This button restat the chapter
     */
    [AddComponentMenu("LorsaDex/RestartButton")]
    public class RestartButton : gkUIButtonHandler_OnClick
    {
        protected override void OnButtonEvent()
        {
            SceneController.Instance.ReloadChapter();
        }
    }
}
