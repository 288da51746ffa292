/*
 * Coroutine helpers that move a Transform toward a target position with gkInterpolate easing,
 * optionally also easing its local z rotation and its scale. Positions are in a referential's
 * local space when one is given, otherwise world space, and may also be relative to a
 * targetTransform so the mover follows it. Every overload builds an Infos and yields to the Infos
 * overload. That overload waits the delay, optionally clamps speed by changing the duration, eases
 * each frame and snaps position to the end. Callers must run the returned enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    public static class Transition_Interpolate_Transform
    {
        [Serializable]
        public class Properties
        {
            public float delay;
            /// <summary>
            /// When set, the travel speed is kept between velocityMin and velocityMax by
            /// recomputing the duration.
            /// </summary>
            public bool  clampVelocity;
            /// <summary>
            /// Skips position and rotation. Scale still animates if changeScale is set.
            /// </summary>
            public bool onlyScale;
            public float duration = 1;
            public gkInterpolate.EaseType easeType = gkInterpolate.EaseType.EaseInOutQuad;
            public float        velocityMin = 0.25f;
            public float        velocityMax = 2f;
            /// <summary>
            /// Holds the velocity actually used, after any clamping.
            /// </summary>
            public float debug_Velocity;
        
            public Properties(float duration)
            {
                this.duration = duration;
            }
            /// <summary>
            /// Keeps the field defaults: one second, EaseInOutQuad, and speed bounds of 0.25 to 2.
            /// </summary>
            public Properties() { }
        }
        [Serializable]
        public class Infos
        {
            public Transform transform;
            public Transform targetTransform;
            /// <summary>
            /// Expressed in referential space, and as an offset from targetTransform's position
            /// when that is set.
            /// </summary>
            public Vector3 targetPosition;
            public bool changeRotation;
            /// <summary>
            /// Local z angle in degrees, used only when changeRotation is set.
            /// </summary>
            public float targetRotation;
            public bool changeScale;
            public Vector3 targetScale;
            public Transform referential;
            
            public Vector3 WorldToReferential(Vector3 positionWorld)
            {
                // A null referential means positions are plain world coordinates.
                if (referential == null) return positionWorld;
                return referential.InverseTransformPoint(positionWorld);
            }

            public Vector3 ReferentialToWorld(Vector3 position_InReferential)
            {
                if (referential == null) return position_InReferential;
                else return referential.TransformPoint(position_InReferential);
            }
        }
        public static IEnumerator DoTransition(Transform transform, Vector3 target, Action onEnd = null)
        {
            // Yielding the nested enumerator makes this coroutine wait until the inner transition
            // finishes.
            yield return DoTransition(transform, target, new Properties(), onEnd);
        }
        public static IEnumerator DoTransition(Transform transform, Vector3 target, Properties properties, Action onEnd = null)
        {
            // A null referential makes the target a world position.
            yield return DoTransition(transform, target, null, properties, onEnd);
        }
        public static IEnumerator DoTransition(Transform transform, Vector3 target,Transform referential, Properties properties, Action onEnd = null)
        {
            var infos = new Infos
            {
                transform = transform,
                targetPosition = target,
                referential = referential,
            };
            yield return DoTransition(infos, properties, onEnd);
        }

        public static IEnumerator DoTransition(Transform transform, Vector3 targetPosition, Vector3 targetScale ,Action onEnd = null)
        {
            yield return DoTransition(transform, targetPosition, targetScale, new Properties(), onEnd);
        }
        public static IEnumerator DoTransition(Transform transform, Vector3 targetPosition, Vector3 targetScale, Properties properties,Action onEnd = null)
        {
            yield return DoTransition(transform, targetPosition, targetScale, null, properties, onEnd);
        }
        /// <summary>
        /// Position and scale are eased together. Rotation is left untouched because changeRotation
        /// stays false.
        /// </summary>
        public static IEnumerator DoTransition(Transform transform, Vector3 targetPosition, Vector3 targetScale,Transform referential, Properties properties,Action onEnd = null)
        {
            var infos = new Infos
            {
                transform = transform,
                targetPosition = targetPosition,
                changeScale = true,
                targetScale = targetScale,
                referential = referential,
            };
            yield return DoTransition(infos, properties, onEnd);
        }

        public static IEnumerator DoTransition(Transform transform, Vector3 targetPosition, float targetRotation, Vector3 targetScale,Transform referential, Properties properties,Action onEnd = null)
        {
            var infos = new Infos
            {
                transform = transform,
                targetPosition = targetPosition,
                changeRotation = true,
                targetRotation = targetRotation,
                changeScale = true,
                targetScale = targetScale,
                referential = referential,
            };
            yield return DoTransition(infos, properties, onEnd);
        }
        
        /// <summary>
        /// Here target is an offset from targetTransform, so the mover ends at that offset even if
        /// the target moves.
        /// </summary>
        public static IEnumerator DoTransition(Transform transform, Transform targetTransform, Vector3 target, Action onEnd = null)
        {
            yield return DoTransition(transform, targetTransform, target, new Properties(), onEnd);
        }
        public static IEnumerator DoTransition(Transform transform, Transform targetTransform, Vector3 target, Properties properties, Action onEnd = null)
        {
            yield return DoTransition(transform, targetTransform, target, null, properties, onEnd);
        }
        public static IEnumerator DoTransition(Transform transform, Transform targetTransform, Vector3 target,Transform referential, Properties properties, Action onEnd = null)
        {
            var infos = new Infos
            {
                transform = transform,
                targetTransform = targetTransform,
                targetPosition = target,
                referential = referential,
            };
            yield return DoTransition(infos, properties, onEnd);
        }
        
        public static IEnumerator DoTransition(Infos infos, Properties properties, Action onEnd = null)
        {
            yield return new WaitForSeconds(properties.delay);
            
            // The start position is converted into referential space so it can be compared with
            // targetPosition.
            var startPosition = infos.WorldToReferential(infos.transform.position);
            var endPosition =  infos.targetPosition;

            // With a target, both ends become offsets from the target's position at start, and the
            // target's current position is added back each frame. For a target at (10,0), a mover
            // at (0,0) and target (1,0), start is (-10,0) and end is (1,0).
            if (infos.targetTransform != null)
            {
                startPosition -= infos.WorldToReferential(infos.targetTransform.position);
                endPosition -=  infos.WorldToReferential(infos.targetTransform.position);
            }
            var distance = endPosition - startPosition;
            var distanceValue = distance.magnitude;
            var duration = properties.duration;

            // With clamping and the default bounds, a distance of 10 over 1 second gives velocity
            // 10, clamped to 2, so the duration becomes 5 seconds. A zero distance keeps the
            // configured duration, so rotation and scale still animate over it.
            var velocity = distanceValue / duration;
            if (properties.clampVelocity)
            {
                var clampedVelocity = Mathf.Clamp(velocity, properties.velocityMin, properties.velocityMax);
                if (velocity != clampedVelocity && distanceValue > 0f)
                {
                    velocity = clampedVelocity;
                    duration = distanceValue / velocity;
                }
            }
            properties.debug_Velocity = velocity;

            // Mathf.LerpAngle takes the shortest arc, so going from 350 to 10 degrees passes
            // through 0 rather than turning 340 degrees.
            var startRotation = infos.transform.localEulerAngles.z;
            var endRotation = infos.targetRotation;

            var startScale = infos.transform.localScale;
            // Without changeScale this is the default zero vector, but it is only applied when
            // changeScale is set.
            var endScale = infos.targetScale;
            var distanceScale = endScale - startScale;

            var elapsedTime = 0f;

            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                var easeFunction = gkInterpolate.Ease(properties.easeType);

                if (!properties.onlyScale) 
                {
                    // Position is eased in offset or referential space and only converted to world
                    // space afterwards.
                    var currentPosition = gkInterpolate.Ease(easeFunction, startPosition, distance, elapsedTime, duration);
                    if (infos.targetTransform != null)
                    {
                        // The target's position is re-read every frame so a moving target is
                        // tracked during the transition.
                        currentPosition +=  infos.WorldToReferential(infos.targetTransform.position);
                    }
                    infos.transform.position = infos.ReferentialToWorld(currentPosition);
                
                    if (infos.changeRotation)
                    {
                        var eulerAngles = infos.transform.localEulerAngles;
                        // Easing from 0 to 1 gives the eased progress fraction that drives the
                        // angle interpolation.
                        eulerAngles.z = Mathf.LerpAngle(startRotation, endRotation, easeFunction(0, 1, elapsedTime, duration));
                        infos.transform.localEulerAngles = eulerAngles;
                    }
                }
                

                if (infos.changeScale)
                {
                    infos.transform.localScale = gkInterpolate.Ease(easeFunction, startScale, distanceScale, elapsedTime, duration);
                }
                
                yield return null;
            }
            // Only position is snapped to its exact end. Rotation and scale keep the value from
            // the last loop frame.
            if (!properties.onlyScale)
            {
                Vector3 offsetFromEnd = Vector3.zero;
                if (infos.targetTransform != null) 
                {
                    offsetFromEnd += infos.WorldToReferential(infos.targetTransform.position); 
                }
                // The end point adds the target's current position, so the mover lands at the
                // offset from where the target is now.
                infos.transform.position = infos.ReferentialToWorld(endPosition + offsetFromEnd);
            }
            onEnd?.Invoke();
        }
    }
}
