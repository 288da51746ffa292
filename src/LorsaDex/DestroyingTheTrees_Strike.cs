/*
 * Turns button presses into axe strikes. A press triggers the strike animation only while the cut
 * is unfinished and the previous strike has reopened striking. OnStrikeHit passes a hit on to the
 * cut controller, and OnCanLaunchStrikeAgain clears the lock.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/DestroyingTheTrees_Strike")]
    public class DestroyingTheTrees_Strike : MonoBehaviour
    {
        public CutController cutController;
        public Animator animator;
        public gkButton button;

        private bool canLaunchStrike = true;

        public void OnCanLaunchStrikeAgain()
        {
            canLaunchStrike = true;
        }

        public void OnStrikeHit()
        {
            cutController.Cut();
        }

        void Awake()
        {
            button.onDown += Strike;
        }

        void OnDestroy()
        {
            if (button != null)
            {
                button.onDown -= Strike;
            }
        }

        private void Strike()
        {
            if (cutController.End) return;
            if (!canLaunchStrike) return;

            // Locked until OnCanLaunchStrikeAgain is called, so repeated presses during a swing
            // are ignored.
            canLaunchStrike = false;
            animator.SetTrigger("Strike");
        }
    }
}
