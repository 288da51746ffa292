/*
 * Fades a step activity's GameObject in and out as its active state changes. On first use it
 * builds a list of IFadeController. It picks one main controller in priority order: an
 * AudioSourceFadeController using the global source, a local AudioSource, a CanvasRenderer, a
 * LocalObjectRendererFadeController, or else the GlobalObjectFadeController instance. It then adds
 * any extra controllers and, if asked, one for each child light. Activating calls SetActive before
 * the fade-in, while deactivating waits for the fade-out to end before calling SetActive (false).
 * Outside play mode it only toggles SetActive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/StepBehaviour_Fade")]
    public class StepBehaviour_Fade : StepBehaviour_ActivityBase
	{
        /// <summary>
        /// Raised after a fade-out completes and ApplyActive has run, with this component as the
        /// argument.
        /// </summary>
        public System.Action<StepBehaviour_Fade> onFadeOutComplete = null;

        public Transition_Interpolate_FadeController.Properties fadeIn = new Transition_Interpolate_FadeController.Properties(selsavio.gkInterpolate.EaseType.EaseInOutQuart, 2f, 2f);
        public Transition_Interpolate_FadeController.Properties fadeOut = new Transition_Interpolate_FadeController.Properties(selsavio.gkInterpolate.EaseType.Linear, 1f, 0f);
        public bool manageLights = false;
        /// <summary>
        /// Used only when BeginStep is 0. It makes the object start fully visible instead of fading
        /// in from 0.
        /// </summary>
        public bool ignoreTransitionIn = false;
        /// <summary>
        /// When set, this component never calls SetActive(true) and leaves activation to other
        /// code. externalSetActiveFalse does the same for deactivation.
        /// </summary>
        public bool externalSetActiveTrue = false;
        public bool externalSetActiveFalse = false;
        /// <summary>
        /// Skips the automatic choice of main controller. The additional controllers and lights are
        /// still added.
        /// </summary>
        public bool onlyUseAdditionalFadeControllers = false;
        public List<FadeControllerComponent> additionalFadeControllers = null;

        /// <summary>
        /// Lets Awake run its set-up once, whether Unity calls it or OnActiveChange does.
        /// </summary>
        private bool awaken = false;
        private List<IFadeController> fadeControllers = new List<IFadeController>();

        public void AddFadeController(IFadeController fadeController)
        {
            fadeControllers.Add(fadeController);
        }

        public void ForceFadeOut(float duration, float delay)
        {
            float previous_duration = fadeOut.duration;
            float previous_delay = fadeOut.delay;
            fadeOut.duration = duration;
            // StartCoroutine runs the coroutine up to its first yield before returning, so these
            // overrides reach only what the transition reads before that point. The stored
            // settings are restored right after.
            fadeOut.delay = delay;

            FadeOut();

            fadeOut.duration = previous_duration;
            fadeOut.delay = previous_delay;
        }

        protected override void OnActiveChange(bool active)
        {
            if (Application.isPlaying)
            {
                // Builds the controller list before it is used, because this can run before
                // Unity's own Awake.
                Awake();

                if (FirstUpdate)
                {
                    ApplyActive();

                    // Starts at the alpha the new state implies. When BeginStep is 0, it starts at
                    // 0 so the object fades in, unless ignoreTransitionIn starts it at 1.
                    float beginAlpha = active ? 1f : 0f;

                    if (BeginStep == 0)
                    {
                        if (ignoreTransitionIn)
                        {
                            beginAlpha = 1f;
                        }
                        else
                        {
                            beginAlpha = 0f;
                        }
                    }

                    Transition_Interpolate_FadeController.InitializeTransition(fadeControllers, beginAlpha);
                }

                // On the first update with a nonzero BeginStep, the object just takes the starting
                // alpha and does not fade. In every other case the change is animated.
                if (BeginStep == 0 || !FirstUpdate)
                {
                    if (active)
                    {
                        // Activates first so the fade-in coroutine can run and the object can be
                        // seen while it fades.
                        ApplyActive();
                        StartCoroutine(Transition_Interpolate_FadeController.DoTransition(fadeControllers, 1f, fadeIn, null));
                    }
                    else
                    {
                        // The object stays active during the fade-out. OnFadeOutComplete
                        // deactivates it.
                        FadeOut();
                    }
                }
            }
            else
            {
                // Outside play mode no fading happens, and only the active state is applied.
                ApplyActive();
            }            
        }

        private void Awake()
        {
            if (awaken) { return; }

            awaken = true;

            if (!onlyUseAdditionalFadeControllers)
            {
                AudioSourceFadeController audioSourceFadeController = gameObject.GetComponent<AudioSourceFadeController>();
                bool useGlobalAudioSource = false;

                if (audioSourceFadeController != null)
                {
                    // A global-source audio controller counts as the main controller and skips the
                    // search for a local AudioSource.
                    if (audioSourceFadeController.globalAudioSource.useGlobalAudioSource)
                    {
                        useGlobalAudioSource = true;

                        audioSourceFadeController.Initialise();
                        fadeControllers.Add(audioSourceFadeController);
                    }
                }

                if (!useGlobalAudioSource)
                {
                    AudioSource audioSource = GetComponent<AudioSource>();

                    if (audioSource != null)
                    {
                        // An AudioSourceFadeController already on the object is reused. One is
                        // added only when missing.
                        if (audioSourceFadeController == null)
                        {
                            audioSourceFadeController = gameObject.AddComponent<AudioSourceFadeController>();
                        }

                        audioSourceFadeController.Initialise(audioSource);
                        fadeControllers.Add(audioSourceFadeController);
                    }
                    else
                    {
                        CanvasRenderer canvasRenderer = GetComponent<CanvasRenderer>();

                        if (canvasRenderer != null)
                        {
                            CanvasRendererFadeController canvasRendererFadeController = gameObject.AddComponent<CanvasRendererFadeController>();
                            canvasRendererFadeController.Initialise(canvasRenderer);
                            fadeControllers.Add(canvasRendererFadeController);

                        }
                        else
                        {
                            LocalObjectRendererFadeController localObjectRendererFadeController = GetComponent<LocalObjectRendererFadeController>();

                            if (localObjectRendererFadeController != null)
                            {
                                fadeControllers.Add(localObjectRendererFadeController);
                            }
                            else
                            {
                                // This fallback uses the shared background cover, so fading this
                                // step fades that cover.
                                fadeControllers.Add(GlobalObjectFadeController.Instance);
                            }
                        }
                    }
                }
            }

            // Extra controllers are always appended, whether or not a main controller was chosen.
            foreach (FadeControllerComponent item in additionalFadeControllers)
            {  
                fadeControllers.Add(item);
            }

            if (manageLights)
            {
                // The true argument includes inactive children, so lights that are switched off
                // also get a controller.
                Light[] lights = GetComponentsInChildren<Light>(true);

                foreach (Light item in lights)
                {
                    // Each light gets its own LightFadeController, which records the light's
                    // current intensity as its full value.
                    LightFadeController lightFadeController = item.gameObject.AddComponent<LightFadeController>();
                    lightFadeController.Initialise(item);
                    fadeControllers.Add(lightFadeController);
                }
            }
        }

        private void ApplyActive()
        {
            // When external code owns a transition direction, that direction is left untouched
            // here.
            if(IsActive && externalSetActiveTrue) { return;  }
            if(!IsActive && externalSetActiveFalse) { return; }

            gameObject.SetActive(IsActive);
        }

        private void FadeOut()
        {
            StartCoroutine(Transition_Interpolate_FadeController.DoTransition(fadeControllers, 0f, fadeOut, OnFadeOutComplete));
        }

        private void OnFadeOutComplete()
        {
            // Applies the current IsActive only now, once the fade has reached 0, so the object
            // does not vanish in the middle of the fade.
            ApplyActive();

            if (onFadeOutComplete != null)
            {
                onFadeOutComplete(this);
            }
        }
    }
}
