using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    /** 
     * this class send a trigger to an animator when user click on his component collider
     */
    public class OnTouchSendTriggerToAnimation : AObjectThanCanReceiveClickNotification
    {
        /**
         * the trigger to send
         */
        public string triggerToSend;
        /**
         * the animators that will receive the trigger
         */
        public List<Animator> animatorsToSendTriggerOnClick = new List<Animator>();

        /**
         * the maximul duration of click
         */
        public float timeDetectionClick = 0.4f;
        /**
         * the maximul distance pointer moved during click
         */
        public float maxDiffClickScreen = 10;
        Vector2 posClickDown = Vector2.zero;
        float timer = 0;
        bool hasClickedDown = false;

        public override void OnBeginClick(Vector3 pointClicked)
        {
            posClickDown = TouchClickLocation;
            hasClickedDown = true;
        }

        public override void OnEndClick()
        {
            if (timer < timeDetectionClick && Vector2.Distance(posClickDown, TouchClickLocation) < maxDiffClickScreen)
            {
                foreach (Animator ani in animatorsToSendTriggerOnClick)
                {
                    ani.SetTrigger(triggerToSend);
                }
            }
            hasClickedDown = false;
            timer = 0;
        }

        private void Update()
        {
            if(hasClickedDown)
            {
                timer += Time.deltaTime;
            }
        }
    }
}
