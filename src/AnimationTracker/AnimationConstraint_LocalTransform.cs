/*
 * Copies a master transform's local position, rotation and scale onto a slave transform, in edit
 * mode too. Start caches the slave's current values and syncs once. Each unpaused LateUpdate
 * compares the master against that cache and writes only the parts that changed.
 */
using UnityEngine;

namespace AnimationTracker
{
    [ExecuteInEditMode]
    [AddComponentMenu("AnimationTracker/AnimationConstraint_LocalTransform")]
    public class AnimationConstraint_LocalTransform : MonoBehaviour
    {
        public Transform master;
        public Transform slave;

        /// <summary>
        /// Cache of the last values written; a direct change to the slave goes unnoticed while the
        /// master stays the same.
        /// </summary>
        Vector3 slavePosition;
        Quaternion slaveRotation;
        Vector3 slaveScale;

        void Start()
        {
            // Without a slave at Start, the cache keeps its default values, so the first sync
            // writes every part that differs from them.
            if (slave == null)
                return;

            slavePosition = slave.localPosition;
            slaveRotation = slave.localRotation;
            slaveScale = slave.localScale;

            UpdateSlaveTransform();
        }

        void LateUpdate()
        {
            if (selsavio.gkTime.Paused)
                return;

            UpdateSlaveTransform();
        }

        void UpdateSlaveTransform()
        {
            if (master == null || slave == null)
                return;
            
            var masterPosition = master.localPosition;
            if (slavePosition != masterPosition)
            {
                slavePosition = masterPosition;
                slave.localPosition = slavePosition;
            }

            var masterRotation = master.localRotation;
            if (slaveRotation != masterRotation)
            {
                slaveRotation = masterRotation;
                slave.localRotation = slaveRotation;
            }

            var masterScale = master.localScale;
            if (slaveScale != masterScale)
            {
                slaveScale = masterScale;
                slave.localScale = slaveScale;
            }
        }
    }
}
