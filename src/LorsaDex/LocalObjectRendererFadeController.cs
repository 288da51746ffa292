/*
 * Fades objects by setting the alpha of their colour. A single rendererComponent takes priority.
 * Without one, every entry in renderers (through material colour) and in spriteRenderers (through
 * sprite colour) gets the same alpha. GetAlpha reads one representative and assumes they all
 * match.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LocalObjectRendererFadeController")]
    public class LocalObjectRendererFadeController : MonoBehaviour, IFadeController
    {
        public Renderer rendererComponent = null;
        public Renderer[] renderers = null;
        public SpriteRenderer[] spriteRenderers = null;

        public void SetAlpha(float alpha)
        {
            // Once rendererComponent is set, the arrays are ignored for both setting and reading.
            if(rendererComponent != null)
            {
                Color color = rendererComponent.material.color;
                color.a = alpha;
                rendererComponent.material.color = color;
            }
            else
            {
                foreach (Renderer item in renderers)
                {
                    Color color = item.material.color;
                    color.a = alpha;
                    item.material.color = color;
                }

                foreach (SpriteRenderer item in spriteRenderers)
                {
                    Color color = item.color;
                    color.a = alpha;
                    item.color = color;
                }
            }
        }

        public float GetAlpha()
        {
            if (rendererComponent != null)
            {
                return rendererComponent.material.color.a;
            }
            else
            {
                // Reads the first Renderer when there is one, and otherwise the first
                // SpriteRenderer. All are assumed to share the alpha that SetAlpha wrote.
                if (renderers.Length > 0)
                {
                    return renderers[0].material.color.a;
                }
                else
                {
                    return spriteRenderers[0].color.a;
                }
            }
        }

        private void Awake()
        {
            // When nothing is assigned, the Renderer on this GameObject is used.
            if (rendererComponent == null && renderers.Length == 0 && spriteRenderers.Length == 0)
            {
                rendererComponent = GetComponent<Renderer>();
            }
        }
    }
}
