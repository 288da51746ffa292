/*
 * Copies a CanvasRenderer's colour onto a Text component in LateUpdate, after the frame's Update
 * calls, optionally keeping the text's own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace selsavio
{
    [AddComponentMenu("GK/UI/LinkCanvasRendererColorToTextColor")]
    public class LinkCanvasRendererColorToTextColor : MonoBehaviour
    {
        public CanvasRenderer canvasFrom;
        public Text textComponent;
        public bool linkAlpha = true;

        void LateUpdate()
        {
            UpdateLink();
        }

        private void UpdateLink()
        {
            Color c = canvasFrom.GetColor();
            // With linkAlpha off, only RGB comes from the source and the Text keeps its current
            // transparency.
            if (linkAlpha == false)
            {
                c.a = textComponent.color.a;
            }
            textComponent.color = c;
        }
    }
}
