using UnityEngine;
using UnityEngine.SceneManagement;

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
                SceneManager.LoadScene(levelToLoad);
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
