/*
 * Sends a click from the button handler to the hint manager, which launches the next hint.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LaunchHintButton_Action")]
    public class LaunchHintButton_Action : selsavio.gkUIButtonHandler_OnClick
    {
        protected override void OnButtonEvent()
        {
            LaunchHintButtonManager.Instance.LaunchHint();
        }
    }
}
