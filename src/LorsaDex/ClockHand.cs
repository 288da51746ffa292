/*
 * Lets the player drag a clock hand around its pivot to set a ClockTime, where one full turn
 * equals elapsedClockTimeInATurn time units and time grows clockwise. controlRotation adds up the
 * raw drag angle without wrapping. effectiveRotation is that angle clamped to the time range, plus
 * a rubber-band overshoot. On release, an overshoot springs back to the angle of the stored time;
 * otherwise the hand follows the clock's time. OnDown, hooked to the button in Awake, records the
 * grab that Update measures drags from.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ClockHand")]
    public class ClockHand : MonoBehaviour
    {
        public gkTouchButtonController touchButtonController;
        public Transform rotationPivot;
        public ClockTime clockTime;

        public float elasticity = 0.1f;
        public float maxOvershootAngle = 90f;
        public float elapsedClockTimeInATurn = 1f;

        Vector3 TipPosition
        {
            get
            {
                // The tip is the pivot's local point one unit up, so the hand is expected to point
                // along its local up axis.
                return rotationPivot.TransformPoint(Vector3.up);
            }
        }

        Vector3 CursorPosition
        {
            get
            {
                return ScreenToWorldPosition(touchButtonController.CurrentTouchPosition);
            }
        }

        void Awake()
        {
            touchButtonController.controlledButton.onDown += OnDown;
            // A negative angle matches TimeToRotation, which maps positive times to negative,
            // clockwise rotations.
            effectiveRotation = Angle2DUtility.ExpressAngleBetween0AndMinus360(rotationPivot.eulerAngles.z);
            controlRotation = effectiveRotation;
            UpdateOrientationAccordinglyToCurrentTime();
        }

        void OnDestroy()
        {
            if (touchButtonController != null &&
                touchButtonController.controlledButton != null)
            {
                touchButtonController.controlledButton.onDown -= OnDown;
            }
        }

        void Update()
        {
            if (touchButtonController.controlledButton.Pressed)
            {
                // Reset so that a spring-back after release starts from rest.
                currentDampVelocity = 0;

                Vector3 center = rotationPivot.position;
                // Adding the grab offset measures the angle to where the tip would be, so the hand
                // does not jump when grabbed away from its tip.
                Vector3 toCursorVector = CursorPosition + tipOffsetFromCursor - center;
                // This is the angle change since the last frame. Adding it to controlRotation lets
                // drags build up past 360 degrees.
                float userRotationOffset = Angle2DUtility.DistanceBetweenAngleSigned(lastToCursorVector, toCursorVector);
                lastToCursorVector = toCursorVector;

                controlRotation += userRotationOffset;
                // The range runs from TimeToRotation(timeMax) up to TimeToRotation(timeMin). With
                // times 0 to 6 and one unit per turn, that is -2160 to 0 degrees.
                float clampedRotation = ClampTotalRotation(controlRotation);
                float overStretching = controlRotation - clampedRotation;
                if (overStretching != 0)
                {
                    // The drag past the range is damped. With an overstretch of 90 and
                    // maxOvershootAngle 90, this adds (1 - 1/1.55) × 90, about 32 degrees.
                    clampedRotation += RubberDelta(overStretching, maxOvershootAngle);
                    overshooting = true;
                }
                else
                    overshooting = false;

                effectiveRotation = clampedRotation;

                // The clock gets only the clamped angle, so an overshoot does not change the time.
                // Example: -450 degrees is 1.25 turns, which gives time 1.25 at one unit per turn.
                float turnViewRotation = -(clampedRotation / 360f);
                clockTime.Time = turnViewRotation * elapsedClockTimeInATurn;
            }
            else
            {
                if (overshooting)
                {
                    float targetRotation = TimeToRotation(clockTime.Time);
                    // The hand springs back until it is within overshootTreshold degrees, then
                    // returns to following the time.
                    if (Mathf.Abs(targetRotation - effectiveRotation) > overshootTreshold)
                    {
                        effectiveRotation = Mathf.SmoothDampAngle(effectiveRotation, targetRotation, ref currentDampVelocity, elasticity);
                    }
                    else
                    {
                        this.overshooting = false;
                    }
                }
                else
                {
                    UpdateOrientationAccordinglyToCurrentTime();
                }
                // Keeps the drag accumulator on the shown angle, so the next drag starts from
                // there.
                controlRotation = effectiveRotation;
            }

            UpdateOrientationAccordinglyToEffectiveRotation();
        }

        void UpdateOrientationAccordinglyToEffectiveRotation()
        {
            // Sets the world rotation to a pure z rotation and drops any x and y tilt.
            rotationPivot.eulerAngles = Vector3.forward * effectiveRotation;
        }

        void UpdateOrientationAccordinglyToCurrentTime()
        {
            effectiveRotation = TimeToRotation(clockTime.Time);
            UpdateOrientationAccordinglyToEffectiveRotation();
        }

        void OnDown()
        {
            // The cursor-to-tip offset and the pivot-to-tip vector serve as the baseline for the
            // first drag delta.
            tipOffsetFromCursor = TipPosition - CursorPosition;
            lastToCursorVector = TipPosition - rotationPivot.position;
        }

        Vector3 ScreenToWorldPosition(Vector2 screenPosition)
        {
            return gkTouchUtility.ScreenToWorldPosition(screenPosition, rotationPivot);
        }

        float ClampTotalRotation(float rotation)
        {
            // The lower bound comes from timeMax because rotation decreases as time grows.
            return Mathf.Clamp(rotation, TimeToRotation(clockTime.timeMax), TimeToRotation(clockTime.timeMin));
        }

        float TimeToRotation(float time)
        {
            // Example: time 1.25 at one unit per turn gives -450 degrees.
            return -time * 360 / elapsedClockTimeInATurn;
        }

        static float overshootTreshold = 0.01f;

        float controlRotation;
        float effectiveRotation;
        float currentDampVelocity;
        float initialRotation;

        Vector3 tipOffsetFromCursor;
        Vector3 lastToCursorVector;
        bool overshooting;

        static float RubberDelta(float overStretching, float maxOvershoot)
        {
            // The result grows with the overstretch but stays below maxOvershoot, and it keeps the
            // overstretch's sign.
            return (1f - (1f / ((Mathf.Abs(overStretching) * 0.55f / maxOvershoot) + 1f))) * maxOvershoot * Mathf.Sign(overStretching);
        }
    }
}
