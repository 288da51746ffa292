/*
 * In each unpaused LateUpdate, after animation has posed the object, sets its world Z Euler angle
 * to zero while keeping X and Y.
 */
using UnityEngine;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimationConstraint_CancelZRotation")]
    public class AnimationConstraint_CancelZRotation : MonoBehaviour
    {
        void LateUpdate()
        {
            if (selsavio.gkTime.Paused)
                return;
            
            var euler = transform.eulerAngles;
            euler.z = 0;
            transform.eulerAngles = euler;
        }
    }
}
