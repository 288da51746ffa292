/*
 * Tracks a menu's open state and passes it to an animator as an OpenSpeed float of 1 when opening
 * or -1 when closing.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/RestartDemoMenuController")]
	public class RestartDemoMenuController : MonoBehaviour
	{
        public Animator animator;

        private bool open;

        public void ToggleOpen()
        {
            open = !open;
            UpdateOpen();
        }

        public void Close()
        {
            open = false;
            UpdateOpen();
        }

        public void Open()
        {
            open = true;
            UpdateOpen();
        }
        
		/// <summary>
		/// OpenSpeed starts at 0 until the menu is first opened or closed.
		/// </summary>
		void Start()
		{
			animator.SetFloat("OpenSpeed", 0);
		}

        /// <summary>
        /// Restarts layer 0's current state at its normalised time clamped to 0..1 before the
        /// direction changes, so a menu halfway open reverses from 0.5.
        /// </summary>
        private void UpdateOpen()
        {
            float openSpeed;
            if (open)
            {
                openSpeed = 1;
            }
            else
            {
                openSpeed = -1;
            }
            animator.Play(0, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("OpenSpeed", openSpeed);
        }
	}
}
