/*
 * Animates the keyword colour of a HintKeyword_TextController from the text's colour to the target
 * colour in its HintKeywordColorAsset. The animation runs in HSV space over the duration set in
 * the shared GenericProperties. Each frame it eases the normalized time and maps it through a
 * separate window for each H, S and V channel. It then converts the blend back to RGB and passes
 * it to SetHintKeywordColor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    public static class Transition_HintKeyword
    {
        /// <summary>
        /// These settings are shared by every keyword text, through HintKeyword_Manager.transition.
        /// </summary>
        [System.Serializable]
        public class GenericProperties
        {
            public selsavio.gkInterpolate.EaseType easeType;
            public float duration = 0.25f;
        }

        /// <summary>
        /// These are the settings for each text. Its colour asset supplies the target colour and
        /// the windows for each channel.
        /// </summary>
        [System.Serializable]
        public class SpecificProperties
        {
            public HintKeywordColorAsset colorAsset;
        }

        [System.Serializable]
        public class ColorComponentInterpolation
        {
            public float beginNormalizedTime = 0f;
            public float endNormalizedTime = 1f;

            public float GetPercent(float totalInterpolationNormalizedTime)
            {
                // InverseLerp clamps the result. For the window 0.5-1, an overall 0.25 gives 0,
                // 0.75 gives 0.5, and 1 gives 1.
                return Mathf.InverseLerp(beginNormalizedTime, endNormalizedTime, totalInterpolationNormalizedTime);
            }
        }

        public static IEnumerator DoTransition(HintKeyword_TextController textController, GenericProperties genericProperties, SpecificProperties specificProperties)
        {
            bool dontStopTransition = false;

            Color start = textController.TextColor;
            float startH, startS, startV;
            Color.RGBToHSV(start, out startH, out startS, out startV);

            Color end = specificProperties.colorAsset.color;
            float endH, endS, endV;
            Color.RGBToHSV(end, out endH, out endS, out endV);

            // A grey start colour has no real hue (RGBToHSV gives 0), so it takes the end hue.
            // This keeps the blend from sweeping through unrelated hues.
            if(startS == 0f)
            {
                startH = endH;
            }

            float duration = genericProperties.duration;

            float elapsedTime = 0f;

            // Ends once elapsed time reaches duration. A duration of 0 skips the loop, so no
            // colour is applied.
            while (elapsedTime < duration || dontStopTransition)
            {
                elapsedTime += Time.deltaTime;
                // The clamp makes the last frame land exactly on duration, so the final colour is
                // the end colour. For example, with a duration of 0.25 and frames of 0.1, elapsed
                // goes 0.1, 0.2, then 0.25.
                elapsedTime = Mathf.Clamp(elapsedTime, 0f, duration);

                if (dontStopTransition)
                {
                    end = specificProperties.colorAsset.color;
                    Color.RGBToHSV(end, out endH, out endS, out endV);
                }
                
                selsavio.gkInterpolate.EaseFunction easeFunction = selsavio.gkInterpolate.Ease(genericProperties.easeType);
                float percent = easeFunction(0, 1, elapsedTime, duration);
                // Keeps the eased value within 0..1 before it goes into the channel windows.
                percent = Mathf.Clamp01(percent);

                float hPercent = specificProperties.colorAsset.HInterpolation.GetPercent(percent);
                float sPercent = specificProperties.colorAsset.SInterpolation.GetPercent(percent);
                float vPercent = specificProperties.colorAsset.VInterpolation.GetPercent(percent);

                // Hue is blended in a straight line with no wrap-around. Going from 0.9 to 0.1
                // therefore passes through 0.5 and not through 0.
                float lerpH = Mathf.Lerp(startH, endH, hPercent);
                float lerpS = Mathf.Lerp(startS, endS, sPercent);
                float lerpV = Mathf.Lerp(startV, endV, vPercent);

                Color lerpColor = Color.HSVToRGB(lerpH, lerpS, lerpV);

                textController.SetHintKeywordColor(lerpColor);

                yield return null;
            }
        }
    }
}
