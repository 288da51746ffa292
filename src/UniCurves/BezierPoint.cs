/*
 * Editor gizmo for a curve point: it draws a small wire sphere at the point's position and a line
 * to each assigned tangent point.
 */
using UnityEngine;

namespace UniCurves
{
    [AddComponentMenu("UniCurves/BezierPoint")]
    public class BezierPoint : MonoBehaviour
    {
        public BezierTangentPoint leftTangent;
        public BezierTangentPoint rightTangent;

        void OnDrawGizmos()
        {
            float gizmoRadius = 0.1f;

            Gizmos.DrawWireSphere(transform.position, gizmoRadius);

            // Tangents are optional, and an unassigned one draws no line.
            if (leftTangent != null)
            {
                Gizmos.DrawLine(transform.position, leftTangent.transform.position);
            }

            if (rightTangent != null)
            {
                Gizmos.DrawLine(transform.position, rightTangent.transform.position);
            }
        }
    }
}
