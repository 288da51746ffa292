/*
 * Each frame, rotates the object to the gyroscope attitude converted to Unity space, optionally
 * made relative to the parent, and optionally turned about world up by a smoothed facing angle
 * plus a fixed offset.
 */
using UnityEngine;

namespace selsavio
{
    /// <summary>
    /// Changes game object's rotation according to the gyroscope's attitude, while keeping the rotation facing the target.
    /// </summary>
    [AddComponentMenu("GK/gkGyroscope_OrientObjectWithFacingTarget")]
    public class gkGyroscope_OrientObjectWithFacingTarget : MonoBehaviour
    {
        public bool useAccelerometer;

        public bool inheritParentRotation;

        public bool constraintFacingDirection = true;
        public float facingAngle;
        float facingAngleTarget;
        float currentFacingAngle;
        float currentVelocity;
        public float smoothTime = 0.25f;

        Quaternion Attitude
        {
            get {
                if (useAccelerometer) {
                    // In accelerometer mode the attitude comes only from gravity: the rotation
                    // taking forward onto the negated gravity vector, inverted; it carries no
                    // heading about the gravity axis.
                    return Quaternion.Inverse(Quaternion.FromToRotation(Vector3.forward, -Input.gyro.gravity));
                }
                return Input.gyro.attitude;
            }
        }

        void Update()
        {
            var currentAttitude = gkGyroscopeUtility.GetAttitudeInUnity(Attitude);

            if (inheritParentRotation && transform.parent != null) {
                currentAttitude = Quaternion.Inverse(transform.parent.rotation) * currentAttitude;
            }

            if (constraintFacingDirection) {
                facingAngleTarget = gkGyroscopeUtility.GetFacingAngle(currentAttitude) + facingAngle;

                // SmoothDampAngle handles wrap-around, so going from 350 to 10 degrees moves 20
                // degrees rather than 340.
                currentFacingAngle = Mathf.SmoothDampAngle(currentFacingAngle, facingAngleTarget, ref currentVelocity, smoothTime);
                transform.rotation = Quaternion.Euler(0, currentFacingAngle, 0) * currentAttitude;
            } else {
                transform.rotation = currentAttitude;
            }
        }
    }
}
