using System;
using selsavio;
using System.Collections;
using UnityEngine;

namespace LorsaDex
{
    /**
     * Simple transition showing the new card flashing
     * */
    public static class Transition_MastermindMisplaced
    {
        private static string albedoColorName = "_Color";

        [Serializable]
        public class Properties
        {
            /**
             * Fading emission color
             */
            public Color emissiveColor = Color.red;

            /**
             * Specific easing for the fading
             */
            public gkInterpolate.EaseType easeType;

            /**
             * Fading duration
             */
            public float duration = 0.25f;
        }

        [Serializable]
        public class Controller
        {
            /**
             * Play or reverse the animation state
             */
            public bool play = true;
        }

        /**
         * The coroutine displaying the transition
         */
        public static IEnumerator DoTransition(Renderer renderer, Properties properties, Controller controller, Action onEnd = null)
        {
            // Save Material
            Material materialSave = renderer.sharedMaterial;
            Material material = renderer.material;

            // Save current colors
            Color startAlbedo = material.GetColor(albedoColorName);
            Color endAlbedo = properties.emissiveColor;

            // Track duration
            float duration = properties.duration;
            float elapsedTime = 0;

            while (elapsedTime >= 0)
            {
                // Manage pause
                if (controller.play)
                {
                    elapsedTime += Time.deltaTime;
                    elapsedTime = Mathf.Clamp(elapsedTime, 0, duration);
                }
                else
                {
                    elapsedTime -= Time.deltaTime;
                }

                // Compute percent
                gkInterpolate.EaseFunction easeFunction = gkInterpolate.Ease(properties.easeType);
                float percent = easeFunction(0, 1, elapsedTime, duration);

                // We might make some oscillations as a spring will do if we use backspring or back easing
                percent = Mathf.Clamp01(percent);

                // Update material color
                material.SetColor(albedoColorName, Color.Lerp(startAlbedo, endAlbedo, percent));

                yield return null;
            }

            // Callback
            if (onEnd != null)
            {
                onEnd();
            }

            renderer.sharedMaterial = materialSave;
        }
    }
}
