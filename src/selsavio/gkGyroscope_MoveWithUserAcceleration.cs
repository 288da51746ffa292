/*
 * Each frame, the device's user acceleration, with x and y negated, is turned from local to world
 * space and added to the position; optionally the local position is then eased back toward an
 * anchor.
 */
using UnityEngine;

namespace selsavio
{
    /// <summary>
    /// Moves game object's position according to Unity's gyro.userAcceleration.
    /// </summary>
    [AddComponentMenu("GK/gkGyroscope_MoveWithUserAcceleration")]
    public class gkGyroscope_MoveWithUserAcceleration : MonoBehaviour
    {
        public Vector3 localPositionAnchor;
        public bool reposition;
        public float smoothTime = 0.5f;
        Vector3 currentVelocity;

        // Update is called once per frame
        void Update()
        {
            var userAcceleration = Input.gyro.userAcceleration;
            var localDeltaPosition = new Vector3(-userAcceleration.x, -userAcceleration.y, userAcceleration.z);
            localDeltaPosition = transform.TransformVector(localDeltaPosition);
            transform.position += localDeltaPosition;

            if (reposition) {
                var lPosition = transform.localPosition;
                // SmoothDamp carries currentVelocity across frames; smoothTime sets roughly how
                // long the return to the anchor takes.
                lPosition = Vector3.SmoothDamp(lPosition, localPositionAnchor, ref currentVelocity, smoothTime);
                transform.localPosition = lPosition;
            }
        }
    }
}
