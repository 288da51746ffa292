/*
 * In each unpaused LateUpdate, and in edit mode too, pushes canvasAlpha to a CanvasRenderer so an
 * animation can drive the value. At zero or below, each listed Graphic is disabled; above zero
 * they are enabled again, and null entries are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AnimationTracker
{
    [ExecuteInEditMode]
    [AddComponentMenu("AnimationTracker/Bindings_CanvasRendererAlpha")]
    public class Bindings_CanvasRendererAlpha : MonoBehaviour
    {
        public CanvasRenderer	canvasRenderer;
        public float canvasAlpha;
        public Graphic[] 		    graphicsToDisable = new Graphic[0];

        void LateUpdate()
        {
            if (selsavio.gkTime.Paused)
                return;

            if (canvasRenderer == null)
                return;
      
            if (canvasAlpha <= 0)
            {
                Enable(false);
            }
            else
            {
                Enable(true);
            }

            // Applied even at 0, after the graphics have been toggled.
            canvasRenderer.SetAlpha(canvasAlpha);
        }

        void Enable(bool enable)
        {
            for (int i = 0; i < graphicsToDisable.Length; i++)
            {
                var graphic = graphicsToDisable[i];

                if (graphic == null)
                    continue;

                graphic.enabled = enable;
            }
        }
    }
}
