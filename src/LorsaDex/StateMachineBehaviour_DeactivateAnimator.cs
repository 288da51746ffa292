/*
 * On entering its state, optionally forces one zero-time Animator update so the state is evaluated
 * once, then disables the Animator.
 */
using UnityEngine;

namespace LorsaDex{
	[AddComponentMenu("LorsaDex/StateMachineBehaviour_DeactivateAnimator")]
	public class StateMachineBehaviour_DeactivateAnimator : StateMachineBehaviour
	{
		public bool forceUpdateOnEnter = true;

		/// <summary>
		/// Static guard: the forced Update can re-enter OnStateEnter, and the early return stops
		/// that nested call from updating or disabling again.
		/// </summary>
		static bool forceUpdateInProgress = false;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (forceUpdateInProgress)
				return;

			base.OnStateEnter(animator, stateInfo, layerIndex);

			if (forceUpdateOnEnter)
			{
				forceUpdateInProgress = true;
				animator.Update(0);
				forceUpdateInProgress = false;
			}

			animator.enabled = false;
		}
	}
}
