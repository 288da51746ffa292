/*
 * Each LateUpdate, also in edit mode, moves, rotates and scales transforms so that a slave pair of
 * back and front points matches a master pair. The back points are made to coincide, the
 * back-to-front direction is turned to match, and the length is scaled by the ratio of the two
 * distances. Nothing happens while any of the six references is unassigned.
 */
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/ChairConstraintController")]
    public class ChairConstraintController : MonoBehaviour
    {
        public Transform controlledTransform_Position;
        public Transform controlledTransform_Scale;

        public Transform targetBack_Slave;
        public Transform targetFront_Slave;

        public Transform targetBack_Master;
        public Transform targetFront_Master;

        void LateUpdate()
        {
            if (controlledTransform_Position == null) return;
            if (controlledTransform_Scale == null) return;

            if (targetBack_Slave == null) return;
            if (targetFront_Slave == null) return;

            if (targetBack_Master == null) return;
            if (targetFront_Master == null) return;

            Vector3 move = targetBack_Master.position - targetBack_Slave.position;
            // The translation is applied first. The vectors below are point differences, so a
            // translation does not change them.
            controlledTransform_Position.position += move;

            Vector3 currentBackToFront = (targetFront_Slave.position - targetBack_Slave.position);
            Vector3 backToFront = (targetFront_Master.position - targetBack_Master.position);

            // Only the z angle of the from-to rotation is applied, about the local forward axis.
            // The turn pivots on controlledTransform_Position's own origin.
            controlledTransform_Position.Rotate(Vector3.forward*Quaternion.FromToRotation(currentBackToFront, backToFront).eulerAngles.z);

            float distanceSlaveBackFront = (targetFront_Slave.position - targetBack_Slave.position).magnitude;
            float distanceMasterBackFront = (targetFront_Master.position - targetBack_Master.position).magnitude;

            // The current scale is multiplied rather than set. For example, a slave length of 2
            // against a master length of 3 multiplies the scale by 1.5 in this frame.
            controlledTransform_Scale.localScale *= distanceMasterBackFront / distanceSlaveBackFront;
        }
    }
}
