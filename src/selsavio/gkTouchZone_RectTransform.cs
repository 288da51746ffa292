/*
 * Touch zone that tests screen points against a RectTransform's rectangle as seen from the given
 * camera; invertZone makes it cover everything outside that rectangle.
 */
using UnityEngine;

namespace selsavio {

    [AddComponentMenu("GK/Input/Touch/TouchZone/gkTouchZone_RectTransform")]
    public class gkTouchZone_RectTransform : gkTouchZoneBase {

        public RectTransform rectTransform;
        public bool invertZone;

        protected override bool _ContainsScreenPoint(Vector2 screenPoint, Camera camera) {
            bool l_bContainsScreenPoint = RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint, camera);

            if (invertZone) {
                return !l_bContainsScreenPoint;
            } else {
                return l_bContainsScreenPoint;
            }
        }

    }

}
