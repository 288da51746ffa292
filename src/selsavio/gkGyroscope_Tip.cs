/*
 * Draws Scene-view lines: green from the parent (or world origin without one) to the tip, red from
 * there to this object, blue from this object to the tip.
 */
using UnityEngine;

namespace selsavio
{
    /// <summary>
    /// An utility class for debugging gyroscope motion.
    /// </summary>
    [AddComponentMenu("GK/gkGyroscope_Tip")]
    public class gkGyroscope_Tip : MonoBehaviour
    {
        public Vector3 tip = Vector3.up;

        public Vector3 Tip
        {
            // tip is a local point, so it follows this object's position, rotation and scale.
            get { return transform.TransformPoint(tip); }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            var parentPosition = Vector3.zero;
            if (transform.parent) {
                parentPosition = transform.parent.position;
            }
            Gizmos.DrawLine(parentPosition, Tip);
            Gizmos.color = Color.red;
            Gizmos.DrawLine(parentPosition, transform.position);
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, Tip);
        }
    }
}
