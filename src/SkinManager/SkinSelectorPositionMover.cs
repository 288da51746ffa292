/*
 * Animates the selector's horizontal scroll to a target item. GoTo records the target, and each
 * LateUpdate eases the normalized x toward it with SmoothDamp while keeping y. Once within
 * reachTargetDistanceInPercent, it snaps exactly onto the target, clears the velocity and stops,
 * so later frames leave the scroll alone.
 */
using UnityEngine;

namespace SkinManager
{
    [AddComponentMenu("SkinManager/SkinSelectorPositionMover")]
    public class SkinSelectorPositionMover : MonoBehaviour
    {
        public SkinSelector skinSelector;

        public float reachTargetDistanceInPercent = 0.01f;
        public float smoothTime = 0.25f;


        private float targetScrollPosition;

        private bool movementInProgress;
        private float currentVelocity = 0.0f;

        public void GoTo(int index)
        {
            GoTo(skinSelector.SkinItemDisplayIndexToScrollPosition(index));
        }

        private void GoTo(float scrollPosition)
        {
            targetScrollPosition = scrollPosition;
            movementInProgress = true;
        }

        void LateUpdate()
        {
            if (!movementInProgress)
                return;

            float newScrollPosition = skinSelector.scrollRect.normalizedPosition.x;
            newScrollPosition = Mathf.SmoothDamp(newScrollPosition, targetScrollPosition, ref currentVelocity, smoothTime);
            float distance = Mathf.Abs(newScrollPosition - targetScrollPosition);
            // With the default 0.01 and a target of 0.75, any value from 0.74 to 0.76 snaps to
            // 0.75. Resetting the velocity keeps the next GoTo from starting with leftover speed.
            if (distance <= reachTargetDistanceInPercent)
            {
                newScrollPosition = targetScrollPosition;
                currentVelocity = 0f;
                movementInProgress = false;
            }

            skinSelector.scrollRect.normalizedPosition =
                new Vector2(newScrollPosition, skinSelector.scrollRect.normalizedPosition.y);
        }
    }
}
