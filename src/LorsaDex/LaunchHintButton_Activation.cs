/*
 * Shows and hides the hint button as assembling begins and ends. In Awake it gives itself a
 * CanvasGroup with a matching fade controller, sets its starting alpha to 0 and deactivates
 * itself. The subscriptions to LaunchHintButtonManager made before that stay in place while the
 * object is inactive, which lets the events bring it back. Fading in activates the object and
 * makes it interactable. Fading out makes it non-interactable at once, and deactivates it only
 * when the fade completes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LaunchHintButton_Activation")]
    public class LaunchHintButton_Activation : MonoBehaviour
    {
        public Transition_Interpolate_FadeController.Properties fadeIn = new Transition_Interpolate_FadeController.Properties(selsavio.gkInterpolate.EaseType.EaseInOutQuart, 2f, 2f);
        public Transition_Interpolate_FadeController.Properties fadeOut = new Transition_Interpolate_FadeController.Properties(selsavio.gkInterpolate.EaseType.Linear, 1f, 0f);

        private CanvasGroup canvasGroup = null;
        /// <summary>
        /// This list holds only the CanvasGroup fade controller. It is passed to each transition.
        /// </summary>
        private List<IFadeController> fadeControllers = new List<IFadeController>();

        private void Awake()
        {
            LaunchHintButtonManager.onHintBegin += OnHintBegin;
            LaunchHintButtonManager.onHintEnd += OnHintEnd;

            CanvasGroupFadeController canvasGroupFadeController = gameObject.AddComponent<CanvasGroupFadeController>();
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
            canvasGroupFadeController.Initialise(canvasGroup);
            fadeControllers.Add(canvasGroupFadeController);

            // The button starts out non-clickable. It becomes interactable only when a fade-in
            // begins.
            canvasGroup.interactable = false;

            Transition_Interpolate_FadeController.InitializeTransition(fadeControllers, 0f);

            // Deactivation comes last, after the subscriptions and controllers above are set up.
            SetActiveWithoutFade(false);
        }

        private void OnDestroy()
        {
            LaunchHintButtonManager.onHintBegin -= OnHintBegin;
            LaunchHintButtonManager.onHintEnd -= OnHintEnd;
        }

        private void OnHintBegin()
        {
            SetActiveWithFade(true);
        }

        private void OnHintEnd()
        {
            SetActiveWithFade(false);
        }

        private void SetActiveWithFade(bool active)
        {
            // Cancels any running fade, so an earlier fade-out cannot finish later and deactivate
            // a button that is fading in.
            StopAllCoroutines();

            if (active)
            {
                // The object is activated before the fade-in coroutine starts, because Unity
                // cannot start a coroutine on an inactive GameObject.
                SetActiveWithoutFade(true);

                canvasGroup.interactable = true;

                StartCoroutine(Transition_Interpolate_FadeController.DoTransition(fadeControllers, 1f, fadeIn, null));
            }
            else
            {
                // Input is blocked right away and does not wait for the fade to end.
                canvasGroup.interactable = false;

                StartCoroutine(Transition_Interpolate_FadeController.DoTransition(fadeControllers, 0f, fadeOut, OnFadeOutEnd));
            }
        }

        private void OnFadeOutEnd()
        {
            SetActiveWithoutFade(false);
        }

        private void SetActiveWithoutFade(bool active)
        {
            // Hiding the button also stops any Mastermind hint that is running. This applies only
            // when an instance exists.
            if (!active && Mastermind_Manager.Instance != null)
            {
                Mastermind_Manager.Instance.Stop();
            }

            gameObject.SetActive(active);
        }
    }
}
