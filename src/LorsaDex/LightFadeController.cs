/*
 * Fades a Light by scaling the intensity captured in Initialise by the alpha it is given. For
 * example, a captured 2 at alpha 0.5 gives 1.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LightFadeController")]
    public class LightFadeController : MonoBehaviour, IFadeController
    {
        public Light lightComponent = null;
        public float intensity = 0f;

        private float alpha = 0f;


        public void Initialise(Light lightComponent)
        {
            this.lightComponent = lightComponent;

            // Initialise must run while the light is at full brightness and before SetAlpha.
            // Otherwise the faded value becomes the new maximum.
            intensity = lightComponent.intensity;
        }

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
            lightComponent.intensity = intensity * alpha;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}
