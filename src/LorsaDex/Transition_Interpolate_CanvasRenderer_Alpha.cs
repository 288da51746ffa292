/*
 * Coroutine helpers that fade an array of UI CanvasRenderers from the first renderer's current
 * alpha to a target alpha, using an ease function from gkInterpolate. The array overload wraps its
 * arguments in Infos and forwards. The Infos overload waits the delay, starts an optional
 * TransitionHandler and onBegin, writes the eased alpha to every renderer each frame, snaps to the
 * target and calls onEnd. InitializeTransition sets the alpha at once without a coroutine. The
 * caller must run the returned enumerator, for example with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using selsavio;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    public static class Transition_Interpolate_CanvasRenderer_Alpha
    {
        [Serializable]
        public class Properties
        {
            public float delay;
            public float duration = 1;
            public gkInterpolate.EaseType easeType;
            [HideInInspector]
            public float debug_alpha;
        
            public Properties()
            {
                delay = 0;
                duration = 1;
                easeType = gkInterpolate.EaseType.Linear;
            }
            /// <summary>
            /// This constructor leaves delay at 0 and sets duration to 1.
            /// </summary>
            public Properties(gkInterpolate.EaseType easeType)
            {
                duration = 1;
                this.easeType = easeType;
            }
            /// <summary>
            /// Only the three tunables are copied, and debug_alpha starts at 0 in the copy.
            /// </summary>
            public Properties Clone()
            {
                return new Properties
                {
                    delay = delay,
                    duration = duration,
                    easeType = easeType,
                };
            }
        }
        [Serializable]
        public class Infos
        {
            public CanvasRenderer[] canvasRenderers;
            public float targetAlpha;
        }
        public static void InitializeTransition(CanvasRenderer[] canvasRenderers, float targetAlpha)
        {
            foreach (var canvasRenderer in canvasRenderers)
            {
                canvasRenderer.SetAlpha(targetAlpha);
            }
        }
        public static IEnumerator DoTransition(CanvasRenderer[] canvasRenderers, float targetAlpha, Properties properties,Action onEnd = null, TransitionHandler transitionHandler = null,Action onBegin = null)
        {
            var infos = new Infos
            {
                canvasRenderers = canvasRenderers,
                targetAlpha = targetAlpha,
            }; 
            // The inner enumerator is returned rather than yielded, so the caller runs it directly
            // with no extra nesting.
            return DoTransition(infos,properties,onEnd,transitionHandler,onBegin);
        }
        public static IEnumerator DoTransition(Infos infos,Properties properties,Action onEnd = null, TransitionHandler transitionHandler = null,Action onBegin = null)
        {
            yield return new WaitForSeconds(properties.delay);

            // The handler is started and onBegin invoked only after the delay, just before the
            // first alpha change.
            if (transitionHandler != null)
            {
                transitionHandler.Start();
            }
            onBegin?.Invoke();
        
            // The starting alpha is read from the first renderer only and applied to all, so an
            // empty array throws IndexOutOfRangeException here.
            var start = infos.canvasRenderers[0].GetAlpha();
            var end = infos.targetAlpha;
            var duration = properties.duration;
            var elapsedTime = 0f;

            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                if (transitionHandler != null)
                {
                    // On the last frame elapsedTime can overshoot duration, so the handler may
                    // receive a normalized time above 1.
                    var normalizedTime = elapsedTime / duration;
                    transitionHandler.Update(normalizedTime);
                }
                var easeFunction = gkInterpolate.Ease(properties.easeType);
                // The ease function receives the start value, the total change, the elapsed time
                // and the duration.
                var alpha = easeFunction(start, end - start, elapsedTime, duration);
                properties.debug_alpha = alpha;

                foreach (var canvasRenderer in infos.canvasRenderers)
                {
                    canvasRenderer.SetAlpha(alpha);
                }
                
                yield return null;
            }
            // This final write lands exactly on the target after any last-frame overshoot. It is
            // also the only write when duration is zero or negative, because the loop never runs.
            foreach (var canvasRenderer in infos.canvasRenderers)
            {
                canvasRenderer.SetAlpha(end);
            }
        
            onEnd?.Invoke();
        }
    }
}
