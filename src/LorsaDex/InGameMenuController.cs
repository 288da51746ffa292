/*
 * Opens and closes the in-game menu by driving its Animator's OpenSpeed forward or backward.
 * Opening is allowed only while SceneController is in the Story state, the chapter has not ended
 * and no interlude is running. Update closes the menu as soon as that stops holding, and quitting
 * a chapter closes it too. Every close raises onClose, which ConfirmationButtonController uses to
 * close itself.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class manage display of the ingame menu
     */
    [AddComponentMenu("LorsaDex/InGameMenuController")]
    public class InGameMenuController : MonoBehaviour
    {
        public Action onClose;
        public Animator animator;
        private bool open = false;

        /**
         * Whether the menu is closed.
         */
        public bool Closed
        {
            get
            {
                return !open;
            }
        }

        /**
         * Whether the menu can open .
         */
        public bool CanOpen
        {
            get
            {
                return SceneController.Instance.BookState == EBookState.Story && SceneController.Instance.ChapterEnd == false && InterludeStateManager.State == EInterludeState.None;
            }
        }

        /**
         * Toggle opening of the ingame menu
         */
        public void ToggleOpen()
        {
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

            // onChapterQuit is static, so OnDestroy removes the handler to keep a destroyed menu
            // from being called.
            SceneController.onChapterQuit += OnChapterQuit;
        }

        private void OnDestroy()
        {
            SceneController.onChapterQuit -= OnChapterQuit;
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
                // onClose fires on every update that ends closed, even when the menu was already
                // closed, so subscribers must tolerate repeats.
                if (onClose != null)
                {
                    onClose();
                }
                
                animateSpeed = -1;
            }

            animator.Play(0, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("OpenSpeed", animateSpeed);
        }

        private void OnChapterQuit()
        {
            Close();
        }
    }
}
