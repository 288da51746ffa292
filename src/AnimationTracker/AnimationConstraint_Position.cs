/*
 * In each unpaused LateUpdate, and in edit mode too, snaps the chosen world-space axes of this
 * object's position to those of a linked transform. Axes left false keep this object's own value;
 * by default X and Y follow and Z does not.
 */
using UnityEngine;

namespace AnimationTracker
{
    [ExecuteInEditMode]
    [AddComponentMenu("AnimationTracker/AnimationConstraint_Position")]
    public class AnimationConstraint_Position : MonoBehaviour
    {
        public Transform linkedTo;
        public bool		 x = true;
        public bool		 y = true;
        public bool		 z;

        void LateUpdate()
        {
            if (selsavio.gkTime.Paused)
                return;

            if (linkedTo == null)
                return;

            var position = transform.position;
            var linkedToPosition = linkedTo.position;
            if (x)
                position.x = linkedToPosition.x;
            if (y)
                position.y = linkedToPosition.y;
            if (z)
                position.z = linkedToPosition.z;
            transform.position = position;
        }
    }
}
