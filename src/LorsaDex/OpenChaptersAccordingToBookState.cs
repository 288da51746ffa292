/*
 * Plays the chapter animation forward when its book opens and backward when it closes.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/OpenChaptersAccordingToBookState")]
    [ExecuteInEditMode]
    public class OpenChaptersAccordingToBookState : MonoBehaviour 
    {
        public BookOpenController bookOpenController;
        public Animator animator;

        #region Private Area
        void Awake()
        {
            bookOpenController.onOpenBook += OnOpenBook;

            // Force inital state
            animator.Play(0, 0, 0f);
            // Playing the first state from time 0 with OpenSpeed 0 and then updating by zero time
            // applies that start pose immediately.
            animator.SetFloat("OpenSpeed", 0f);
            animator.Update(0f);
        }

        void OnDestroy()
        {
            if (bookOpenController != null) {
                bookOpenController.onOpenBook -= OnOpenBook;
            }
        }

        void OnOpenBook(bool open)
        {
            float openSpeed;
            
            if (open) {
                openSpeed = 1;
            }
            else {
                openSpeed = -1;
            }

            // Restarts the state at its current normalized time, clamped to 0..1. A reversal
            // mid-way therefore continues from the same point, and a time that ran past either end
            // is pulled back into range first.
            animator.Play(0, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("OpenSpeed", openSpeed);
        }
        #endregion Private Area
    } // OpenChaptersAccordingToBookState
} // namespace LorsaDex
