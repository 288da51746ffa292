/*
 * Draws a box collider's bounds as a wire cube in the Scene view, taking the assigned collider or
 * else one on this object.
 */
using UnityEngine;

namespace selsavio
{
    public class BoxCollider2DGizmo : MonoBehaviour
    {
        public BoxCollider boxColliderComponent;

        public Color gizmoColor = Color.green;

        void OnDrawGizmos()
        {
var boxCollider = boxColliderComponent;
            if (boxCollider == null)
                boxCollider = GetComponent<BoxCollider>();
            if (boxCollider == null)
                return;
 
            Gizmos.color = gizmoColor;
           
            // Local space lets the cube follow the collider's position, rotation and scale.
            Gizmos.matrix = boxCollider.transform.localToWorldMatrix;
           
            Gizmos.DrawWireCube(boxCollider.center, boxCollider.size);
        }
    }
}
