using UnityEngine;

namespace LorsaDex
{
    /**
     * this class change a scene when user click on his component collider
     */
    public class OnTouchChangeScene : AObjectThanCanReceiveClickNotification
    {
        /**
         * the index of the level to launch
         */
        public string levelToLoad;

        float timer = 0;
        /**
         * the maximul duration of click
         */
        public float timeDetectionClick = 0.4f;
        /**
         * the maximul distance pointer moved during click
         */
        public float maxDiffClickScreen = 10;
        Vector2 posClickDown = Vector2.zero;

        public override void OnBeginClick(Vector3 pointClicked)
        {
            posClickDown = TouchClickLocation;
        }

        public override void OnEndClick()
        {
            if (timer < timeDetectionClick && Vector2.Distance(posClickDown, TouchClickLocation) < maxDiffClickScreen)
            {
            }
            timer = 0;
        }
    }
}
