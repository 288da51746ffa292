/*
 * Drives the key and car animators from button events. The begin event sets the key's Hold trigger
 * and the car's Ignition trigger. The end event sets only the key's Release trigger.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/IgnitionController")]
    public class IgnitionController : selsavio.gkButtonHandler_OnDown_OnUp
    {
        public Animator keyStarterAnimator;
        public Animator carAnimator;

        protected override void OnButtonEvent_Begin()
        {
            keyStarterAnimator.SetTrigger("Hold");
            carAnimator.SetTrigger("Ignition");
        }

        protected override void OnButtonEvent_End()
        {
            keyStarterAnimator.SetTrigger("Release");
        }
    }
}
