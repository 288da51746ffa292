/*
 * Makes a letter signal "misplaced" during a Mastermind hint. Once assembling begins it waits for
 * onMastermind_Begin. If the letter then fails IsValidForMastermind, it plays
 * Transition_MastermindMisplaced on its own renderer. The handlers trade places so that only one
 * of begin or end is subscribed at a time. One Controller object is shared with the running
 * coroutine to pause or resume it. Dragging the letter during a hint stops the whole Mastermind.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LetterMastermindHintController")]
    public class LetterMastermindHintController : LetterBehaviourBase
    {
        private Renderer rendererComponent = null;

        /// <summary>
        /// This is also set when assembling begins, so an assembly that ends before any hint still
        /// runs the end handler.
        /// </summary>
        private bool mastermindInProgress = false;

        /// <summary>
        /// Holds a value only while the transition coroutine is alive. OnTransitionEnd clears it,
        /// so the next hint starts a new coroutine.
        /// </summary>
        private Transition_MastermindMisplaced.Controller transitionController = null;

        protected override void OnAssembling_Begin()
        {
            Mastermind_Manager.onMastermind_Begin += OnMastermindBegin;

            mastermindInProgress = true;
        }

        protected override void OnAssembling_End()
        {
            if (mastermindInProgress)
            {
                OnMastermindEnd();
            }

            // Runs after OnMastermindEnd has subscribed begin again, and undoes that subscription
            // so that no handler is left once assembling is over.
            Mastermind_Manager.onMastermind_Begin -= OnMastermindBegin;
            Mastermind_Manager.onMastermind_End -= OnMastermindEnd;

            if (Letter != null)
            {
                Letter.onLetterDrag_Begin -= OnLetterBeginDrag;
            }
        }

        private void Awake()
        {
            rendererComponent = GetComponent<Renderer>();
        }

        private void OnDestroy()
        {
            Mastermind_Manager.onMastermind_Begin -= OnMastermindBegin;
            Mastermind_Manager.onMastermind_End -= OnMastermindEnd;

            if (Letter != null)
            {
                Letter.onLetterDrag_Begin -= OnLetterBeginDrag;
            }
        }

        private void OnMastermindBegin()
        {
            // Begin is swapped for end right away, so a repeated begin event cannot subscribe drag
            // or end twice.
            Mastermind_Manager.onMastermind_Begin -= OnMastermindBegin;
            Mastermind_Manager.onMastermind_End += OnMastermindEnd;

            mastermindInProgress = true;

            // Dragging this letter while the hint is active stops the Mastermind for every letter.
            Letter.onLetterDrag_Begin += OnLetterBeginDrag;

            if (!Letter.IsValidForMastermind())
            {
                // When a transition is still running from an earlier hint, it resumes through
                // play. Otherwise a new coroutine starts.
                if (transitionController == null)
                {
                    transitionController = new Transition_MastermindMisplaced.Controller();
                    StartCoroutine(Transition_MastermindMisplaced.DoTransition(rendererComponent, Mastermind_Manager.Instance.transition, transitionController, OnTransitionEnd));
                }
                else
                {
                    transitionController.play = true;
                }
            }
        }

        private void OnMastermindEnd()
        {
            Mastermind_Manager.onMastermind_End -= OnMastermindEnd;
            Mastermind_Manager.onMastermind_Begin += OnMastermindBegin;

            Letter.onLetterDrag_Begin -= OnLetterBeginDrag;

            if (transitionController != null)
            {
                // Pauses the transition instead of stopping it. The coroutine keeps the controller
                // until it calls OnTransitionEnd.
                transitionController.play = false;
            }

            mastermindInProgress = false;
        }

        private void OnLetterBeginDrag(Letter letter)
        {
            Mastermind_Manager.Instance.Stop();
        }

        private void OnTransitionEnd()
        {
            transitionController = null;
        }
    }
}
