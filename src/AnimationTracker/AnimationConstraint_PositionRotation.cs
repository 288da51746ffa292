/*
 * In each unpaused LateUpdate, and in edit mode too, makes this object copy a master transform's
 * world position and rotation. Scale is left alone, and with no master assigned nothing happens.
 */
using UnityEngine;

namespace AnimationTracker
{
    [ExecuteInEditMode]
    [AddComponentMenu("AnimationTracker/AnimationConstraint_PositionRotation")]
    public class AnimationConstraint_PositionRotation : MonoBehaviour
    {
        public Transform master;

        void LateUpdate()
        {
            if (selsavio.gkTime.Paused)
                return;

            UpdateConstraint();
        }

        void UpdateConstraint()
        {
            if (master == null)
                return;

            transform.position = master.position;
            transform.rotation = master.rotation;
        }
    }
}
