using UnityEngine;

namespace LorsaDex
{
    /**
     * get mouse/touch click and send positions
     */
    public class ScreenClickArea : AScreenInteractiveArea
    {
        private void Update()
        {
            if(UseMultiTouch)
            {
                foreach(Touch touch in Input.touches)
                {
                    if(touch.phase == TouchPhase.Began)
                    {
                        if(onDown != null)
                        {
                            onDown(touch.fingerId, touch.position);
                        }
                    }

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        if(onUp != null)
                        {
                            onUp(touch.fingerId);
                        }
                    }
                }
            }
            else
            {
                if(Input.GetMouseButtonDown(0))
                {
                    if(onDown != null)
                    {
                        onDown(0, Input.mousePosition);
                    }
                }
                else if(Input.GetMouseButtonUp(0))
                {
                    if(onUp != null)
                    {
                        onUp(0);
                    }
                }
            }
        }

        /**
         * get the point clicked screen position
         */
        public static Vector2 GetTouchClickLocation(int fingerId)
        {
            if (UseMultiTouch)
            {
                return GetTouchByFingerId(fingerId).position;
            }

            return Input.mousePosition;
        }

        /**
         * is multi touch enabled 
         */
        static bool UseMultiTouch { get { return Input.multiTouchEnabled && Input.touchCount > 0; } }

        /**
         * Try to get the specified touch based on its finger ID. The touch may no longer be valid
         * so it still pays to perform a check before using the struct.
         *      a_iFingerId : The finger ID to search for
         *      Returns     : The touch based on the finger ID
         */
        public static Touch GetTouchByFingerId(int a_iFingerId)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == a_iFingerId)
                {
                    return touch;
                }
            }

            return new Touch();
        }
    }
}
