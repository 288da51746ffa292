/*
 * Each LateUpdate copies one CanvasRenderer's colour to another, and both references must be
 * assigned because neither is checked for null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace selsavio
{
    [AddComponentMenu("GK/UI/LinkCanvasRenderersColor")]
    public class LinkCanvasRenderersColor : MonoBehaviour
    {
        public CanvasRenderer canvasFrom;
        public CanvasRenderer canvasTo;
        public bool linkAlpha = true;

        void LateUpdate()
        {
            UpdateLink();
        }

        private void UpdateLink()
        {
            Color c = canvasFrom.GetColor();
            // With linkAlpha off, the target keeps its existing alpha and takes only RGB.
            if (linkAlpha == false)
            {
                c.a = canvasTo.GetAlpha();
            }
            canvasTo.SetColor(c);
        }
    }
}
