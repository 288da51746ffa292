/*
 * Draws a camera's view volume in the Scene view in its local space: a box for orthographic
 * cameras or when alwaysDrawOrthographic is set, else a perspective frustum.
 */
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
var camera = cameraComponent;
            if (camera == null)
                camera = GetComponent<Camera>();
            if (camera == null)
                return;
 
            Gizmos.color = gizmoColor;
           
            Gizmos.matrix = camera.transform.localToWorldMatrix;
           
            if (alwaysDrawOrthographic || camera.orthographic) {
                // Orthographic height is twice orthographicSize and width that times aspect: size
                // 5 at aspect 1.5 gives a 15 by 10 box.
                var size = new Vector3(camera.orthographicSize*2*camera.aspect, 
                                         camera.orthographicSize*2, 
                                         camera.farClipPlane - camera.nearClipPlane);
                // Centred halfway between the near and far clip planes.
                var localPosition = Vector3.forward * (camera.nearClipPlane + size.z*0.5f);
                Gizmos.DrawWireCube(localPosition, size);
            } else {
                Gizmos.DrawFrustum(Vector3.zero, camera.fieldOfView, camera.farClipPlane, camera.nearClipPlane, camera.aspect);
            }
        }
    }
}
