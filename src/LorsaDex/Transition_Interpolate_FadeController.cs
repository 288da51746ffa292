/*
 * Coroutine helpers that fade one or more IFadeController objects to a target alpha with
 * gkInterpolate easing. Infos groups the controllers, reading the starting alpha from the first
 * and writing each alpha to all of them. The single-controller and list overloads wrap their
 * arguments into Infos and forward. The Infos overload waits the delay, eases the alpha each
 * frame, snaps to the target and calls onEnd. InitializeTransition applies an alpha immediately,
 * and the returned enumerators must be run by the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using selsavio;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    public static class Transition_Interpolate_FadeController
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
            /// Full constructor. The delay defaults to 0 when omitted.
            /// </summary>
            public Properties(gkInterpolate.EaseType easeType,float duration ,float delay = 0)
            {
                this.duration = duration;
                this.delay = delay;
                this.easeType = easeType;
            }
            /// <summary>
            /// Sets only the ease and a one-second duration, leaving delay at 0.
            /// </summary>
            public Properties(gkInterpolate.EaseType easeType)
            {
                duration = 1;
                this.easeType = easeType;
            }
            /// <summary>
            /// debug_alpha is not copied, so a clone starts with its debug value at 0.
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
            public List<IFadeController> fadeControllers;
            public float targetAlpha;

            public float GetAlpha()
            {
                // Only the first controller is sampled, so an empty list throws
                // ArgumentOutOfRangeException.
                return fadeControllers[0].GetAlpha();
            }

            public void SetAlpha(float alpha)
            {
                foreach (IFadeController fadeController in fadeControllers)
                {
                    fadeController.SetAlpha(alpha);
                }
            }
        }
        public static void InitializeTransition(List<IFadeController> fadeControllers, float targetAlpha)
        {
            foreach (var fadeController in fadeControllers)
            {
               fadeController.SetAlpha(targetAlpha);
            }
        }
        public static IEnumerator DoTransition(IFadeController fadeController, float targetAlpha, Properties properties, Action onEnd = null)
        {
            // A single controller is wrapped into a fresh one-element list so it can share the
            // list path.
            List<IFadeController> fadeControllers = new List<IFadeController> { fadeController };
            return DoTransition(fadeControllers, targetAlpha, properties, onEnd);
        }
        public static void InitializeTransition(IFadeController fadeController, float targetAlpha)
        {
            fadeController.SetAlpha(targetAlpha);
        }
        public static IEnumerator DoTransition(List<IFadeController> fadeControllers, float targetAlpha, Properties properties,Action onEnd = null)
        {
            var infos = new Infos
            {
                fadeControllers = fadeControllers,
                targetAlpha = targetAlpha,
            }; 
            return DoTransition(infos,properties,onEnd);
        }
        public static IEnumerator DoTransition(Infos infos,Properties properties,Action onEnd = null)
        {
            var duration = properties.duration;
            var delay = properties.delay;
        
            yield return new WaitForSeconds(delay);
        
            // The start alpha is sampled after the delay, so the fade begins from whatever alpha
            // the controllers have at that moment.
            var start = infos.GetAlpha();
            var end = infos.targetAlpha;
            var elapsedTime = 0f;

            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                var easeFunction = gkInterpolate.Ease(properties.easeType);
                // Each frame passes the start, the total change, the elapsed time and the duration
                // to the ease function.
                var alpha = easeFunction(start, end - start, elapsedTime, duration);
                properties.debug_alpha = alpha;
                
                infos.SetAlpha(alpha);
                
                yield return null;
            }
            // Snapping afterwards lands exactly on the target after last-frame overshoot. It also
            // applies the target at once when duration is zero or less.
            infos.SetAlpha(end);
        
            onEnd?.Invoke();
        }
    }
}
