using UnityEngine;

namespace selsavio
{
    public class BoxCollider2DGizmo : MonoBehaviour
    {
        public BoxCollider boxColliderComponent;

        public Color gizmoColor = Color.green;

        void OnDrawGizmos()
        {
var dc = boxColliderComponent;
            if (dc == null)
                dc = GetComponent<BoxCollider>();
            if (dc == null)
                return;
 
            Gizmos.color = gizmoColor;
           
            Gizmos.matrix = dc.transform.localToWorldMatrix;
           
            Gizmos.DrawWireCube(dc.center, dc.size);
        }
    }
}
