/*
 * Plays the same Mastermind "misplaced" effect as LetterMastermindHintController on a separate
 * renderer tied to parentLetter. The renderer does not need to be on the letter itself. It follows
 * the letter's assembling events, subscribed in Awake, and reads the letter's IsValidForMastermind
 * result. Unlike the letter's own controller, it does not stop the hint when the letter is
 * dragged.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LetterMastermind_ExternRendererlController")]
    public class LetterMastermind_ExternRendererlController : MonoBehaviour
    {
        /// <summary>
        /// This must be assigned before Awake, which subscribes to it with no null check.
        /// </summary>
        public Letter parentLetter = null;

        private Renderer rendererComponent = null;

        /// <summary>
        /// This is set when assembling begins, so ending an assembly always runs the end handler,
        /// even if no hint ran.
        /// </summary>
        private bool mastermindInProgress = false;

        private Transition_MastermindMisplaced.Controller transitionController = null;

        private void OnAssembling_Begin()
        {
            Mastermind_Manager.onMastermind_Begin += OnMastermindBegin;

            mastermindInProgress = true;
        }

        private void OnAssembling_End()
        {
            if (mastermindInProgress)
            {
                OnMastermindEnd();
            }

            // Comes after OnMastermindEnd, which subscribes begin again. This clears that
            // subscription and leaves no handler after assembly.
            Mastermind_Manager.onMastermind_Begin -= OnMastermindBegin;
            Mastermind_Manager.onMastermind_End -= OnMastermindEnd;
        }

        private void Awake()
        {
            rendererComponent = GetComponent<Renderer>();

            parentLetter.onAssembling_Begin += OnAssembling_Begin;
            parentLetter.onAssembling_End += OnAssembling_End;
        }

        private void OnDestroy()
        {
            if (parentLetter != null)
            {
                parentLetter.onAssembling_Begin -= OnAssembling_Begin;
                parentLetter.onAssembling_End -= OnAssembling_End;
            }

            Mastermind_Manager.onMastermind_Begin -= OnMastermindBegin;
            Mastermind_Manager.onMastermind_End -= OnMastermindEnd;
        }

        private void OnMastermindBegin()
        {
            // Swaps from the begin handler to the end handler, so that only one of the two is
            // subscribed at any moment.
            Mastermind_Manager.onMastermind_Begin -= OnMastermindBegin;
            Mastermind_Manager.onMastermind_End += OnMastermindEnd;

            mastermindInProgress = true;

            if (!parentLetter.IsValidForMastermind())
            {
                // A controller that already exists means the earlier coroutine is still alive, so
                // it is resumed and not duplicated.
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

            if (transitionController != null)
            {
                // Pauses the effect. The coroutine clears the controller through OnTransitionEnd
                // when it finishes.
                transitionController.play = false;
            }

            mastermindInProgress = false;
        }

        private void OnTransitionEnd()
        {
            transitionController = null;
        }
    }
}
