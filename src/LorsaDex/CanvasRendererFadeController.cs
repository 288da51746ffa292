/*
 * Implements the fade controller interface on a single CanvasRenderer by forwarding alpha reads
 * and writes to it. The renderer comes from the Inspector or from Initialise.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CanvasRendererFadeController")]
	
	public class CanvasRendererFadeController : MonoBehaviour, IFadeController
    {
        public CanvasRenderer canvasRenderer;

        public void Initialise(CanvasRenderer canvasRenderer)
        {
            this.canvasRenderer = canvasRenderer;
        }

        public void SetAlpha(float alpha)
        {
            canvasRenderer.SetAlpha(alpha);
        }

        public float GetAlpha()
        {
            return canvasRenderer.GetAlpha();
        }
    }

}
