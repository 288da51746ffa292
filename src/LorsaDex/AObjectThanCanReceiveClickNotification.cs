using UnityEngine;

namespace LorsaDex
{
    /**
     * object you can get beginClick and EndClick 
     */
    public abstract class AObjectThanCanReceiveClickNotification : MonoBehaviour, IObjectThanCanReceiveClickNotification
    {
        /**
         * the finger id we've used
         */
        public int fingerId;

        /**
         * the location of the touch click
         */
        public Vector2 TouchClickLocation { get { return ScreenClickArea.GetTouchClickLocation(fingerId); } }

        /**
         * if BlockRayOnceClicked is true event is block from receive OnTouch etc.
         */
        public bool BlockRayOnceClicked = true;

        /**
         * defines if BlockRayOnceClicked determines that objects block user interaction
         */
        public bool GetBlockRayOnceClicked()
        {
            return BlockRayOnceClicked;
        }

        /**
         * when this object is clicked
         * @param pointClicked the point clicked
         */
        public virtual void OnBeginClick(Vector3 pointClicked) { }

        /**
         * when this object is released
         */
        public virtual void OnEndClick() { }

        /**
         * call by manager to send touch click
         * @param pointClicked the point clicked
         * @param fingerId the finger touch id
         */
        public void beginClick(Vector3 pointClicked, int fingerId)
        {
            this.fingerId = fingerId;
            OnBeginClick(pointClicked);
        }

        /**
         * call by manager to send touch click
         */
        public void endClick()
        {
            OnEndClick();
        }
    }
}
