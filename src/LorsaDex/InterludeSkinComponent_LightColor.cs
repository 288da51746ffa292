/*
 * Tints the Light on this GameObject from the current interlude skin's lightColor asset whenever
 * the skin is refreshed.
 */
using UnityEngine;

namespace LorsaDex
{
    /**
     * Skin the light used in an interlude
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSkinComponent_LightColor")]
    public class InterludeSkinComponent_LightColor : InterludeSkinComponent
    {
        private Light light;

        private Light Light
        {
            get
            {
                if (light == null)
                {
                    light = GetComponent<Light>();
                }

                return light;
            }
        }

        protected override void OnSkinChange(InterludeSkin skin)
        {
            Color newColor = skin.lightColor.color;
            // Only the RGB channels come from the skin and the light keeps its own alpha, while
            // intensity is replaced by the asset's intensity.
            newColor.a = Light.color.a;

            Light.color = newColor;
            Light.intensity = skin.lightColor.intensity;
        }
    }
}
