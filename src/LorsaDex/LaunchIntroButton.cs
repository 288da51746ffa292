/*
 * Starts the intro through SceneController when its button is clicked.
 */
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/LaunchIntroButton")]
    public class LaunchIntroButton : selsavio.gkUIButtonHandler_OnClick
    {
        protected override void OnButtonEvent()
        {
            SceneController.Instance.LaunchIntro();
        }
    } // LaunchIntroButton
} // namespace LorsaDex
