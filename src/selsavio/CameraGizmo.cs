using UnityEngine;

namespace selsavio
{
    public class CameraGizmo : MonoBehaviour
    {
        public Camera cameraComponent;
        public bool alwaysDrawOrthographic;

        public Color gizmoColor = Color.white;

        void OnDrawGizmos()
        {
var dc = cameraComponent;
            if (dc == null)
                dc = GetComponent<Camera>();
            if (dc == null)
                return;
 
            Gizmos.color = gizmoColor;
           
            Gizmos.matrix = dc.transform.localToWorldMatrix;
           
            if (alwaysDrawOrthographic || dc.orthographic) {
                var center = new Vector3(dc.orthographicSize*2*dc.aspect, 
                                         dc.orthographicSize*2, 
                                         dc.farClipPlane - dc.nearClipPlane);
                var localPosition = Vector3.forward * (dc.nearClipPlane + center.z*0.5f);
                Gizmos.DrawWireCube(localPosition, center);
            } else {
                Gizmos.DrawFrustum(Vector3.zero, dc.fieldOfView, dc.farClipPlane, dc.nearClipPlane, dc.aspect);
            }
        }
    }
}
