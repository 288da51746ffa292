/*
 * Shows and hides a confirmation button by playing its Animator forward or backward through the
 * OpenSpeed float. It can only be toggled while the in-game menu is open. It is forced closed
 * whenever the menu's CanOpen turns false, and it also closes when the menu raises onClose.
 */
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class manage the display of the confirmation Button
     */
    [AddComponentMenu("LorsaDex/ConfirmationButtonController")]
    public class ConfirmationButtonController : MonoBehaviour
    {
        public Animator animator;
        public InGameMenuController menuController;
        private bool open = false;

        private bool CanOpen
        {
            get
            {
                return menuController.CanOpen;
            }
        }

        /**
         * Toggle opening of the confirmation button
         */
        public void ToggleOpen()
        {
            // The toggle is ignored while the menu is closed; since this is the only place open
            // becomes true, the button cannot open over a closed menu.
            if (menuController.Closed)
            {
                return;
            }

            open = !open;
            UpdateOpen();
        }

        /**
         * Close, doesn't matter if it's open or not
         */
        public void Close()
        {
            open = false;
            UpdateOpen();
        }

        private void Start()
        {
            // Default closed
            animator.SetFloat("OpenSpeed", 0);

            // Delegate
            menuController.onClose += OnMenuClose;
        }

        private void OnDestroy()
        {
            if(menuController != null)
            {
                menuController.onClose -= OnMenuClose;
            }
        }

        private void Update()
        {
            if(open && !CanOpen)
            {
                Close();
                return;
            }
        }

        private void UpdateOpen()
        {
            if(!CanOpen)
            {
                open = false;
            }

            float animateSpeed;

            if (open)
            {
                animateSpeed = 1;
            }
            else
            {
                animateSpeed = -1;
            }

            // Restarting layer 0 at its normalized time, clamped to 0..1, lets a reversal start
            // from where the animation visibly is. A time of 1.4 after a finished open resumes at
            // 1 and plays back at speed -1.
            animator.Play(0, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("OpenSpeed", animateSpeed);
        }

        private void OnMenuClose()
        {
            Close();
        }
    }
}
