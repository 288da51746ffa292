/*
 * Each LateUpdate, freezes the animator and scrubs its Grow state on layer 0 to the clock's
 * normalized time.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ClockHand")]
    public class TreeAnim : MonoBehaviour
    {
        public ClockTime clockTime;
        public Animator animator;

        void LateUpdate()
        {
            animator.speed = 0;
            animator.Play("Grow", 0, clockTime.NormalizedTime);
        }
    }
}
