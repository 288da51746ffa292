/*
 * Casts a 2D ray down from this object, distance units long, and reports whether it hits a
 * collider on the given layers. The gizmo draws the same ray.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CartGroundSensor")]
    public class CartGroundSensor : MonoBehaviour
    {
        public float distance=1f;

        void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, transform.position - Vector3.up*distance);
        }

        public bool CheckGround(LayerMask layerMask)
        {
            // The ray points down in world space, not the object's local down, so a tilted sensor
            // still probes vertically.
            RaycastHit2D raycastHit = Physics2D.Raycast(transform.position, -Vector2.up, distance, layerMask.value);
            return raycastHit.collider != null;
        }
    }
}
