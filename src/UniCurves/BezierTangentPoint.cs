/*
 * Draws a 0.1-unit wire cube gizmo so a tangent handle is visible in the scene view.
 */
using UnityEngine;

namespace UniCurves
{
    [AddComponentMenu("UniCurves/BezierTangentPoint")]
    public class BezierTangentPoint : MonoBehaviour
    {	
        void OnDrawGizmos()
        {
            float gizmoSize = 0.1f;

            Vector3 size = Vector3.one * gizmoSize;
            Gizmos.DrawWireCube(transform.position, size);
        }
    }
}
