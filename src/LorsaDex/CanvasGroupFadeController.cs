/*
 * Implements the fade controller interface by reading and writing a CanvasGroup's alpha. The
 * CanvasGroup is assigned in the Inspector or through Initialise.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CanvasGroupFadeController")]
	public class CanvasGroupFadeController : MonoBehaviour, IFadeController
    {
        public CanvasGroup canvasGroup;

        public void Initialise(CanvasGroup canvasGroup)
        {
            this.canvasGroup = canvasGroup;
        }

        public void SetAlpha(float alpha)
        {
            canvasGroup.alpha = alpha;
        }

        public float GetAlpha()
        {
            return canvasGroup.alpha;
        }
    }
}
