/*
 * In each unpaused LateUpdate, and in edit mode too, writes the color field to a CanvasRenderer so
 * an animated color reaches the renderer; nothing happens without a renderer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AnimationTracker
{
    [ExecuteInEditMode]
    [AddComponentMenu("AnimationTracker/Bindings_CanvasRendererSolidColor")]
    public class Bindings_CanvasRendererSolidColor : MonoBehaviour
    {
        public CanvasRenderer	canvasRenderer;
        public Color color;
        public Graphic[] 		graphicsToDisable = new Graphic[0];

        void LateUpdate()
        {
            if (selsavio.gkTime.Paused)
                return;

            if (canvasRenderer == null)
                return;

            canvasRenderer.SetColor(color);
        }
    }
}
