/*
 * Flips a maze lever between its two positions on click, but limits clicks while the animator is
 * in any state other than position1 or position2. Clicks do nothing on the last step.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ToggleMazeLeverState")]
	public class ToggleMazeLeverState : gkButtonHandler_OnClick
	{
		public MazeLeverState state;
		public MazeLeverAnimationController animationController;

		public float ininteruptibleTransitionNormalizedTime = 0.25f;

		bool clickedInTransition;
		int clickedAnimationState;

		bool EndTransition
		{
			get
			{
				var info = animationController.animator.GetCurrentAnimatorStateInfo(0);
				var normalizedTime = info.normalizedTime;
				if (normalizedTime >= ininteruptibleTransitionNormalizedTime)
					return true;
				return false;
			}
		}

		bool InTransition
		{
			get
			{
				var stateInfo = animationController.animator.GetCurrentAnimatorStateInfo(0);
				if (stateInfo.IsName("position1") || stateInfo.IsName("position2"))
					return false;
				return true;
			}
		}

		int AnimationStateHash
		{
			get
			{
				var stateInfo = animationController.animator.GetCurrentAnimatorStateInfo(0);
				return stateInfo.fullPathHash;
			}
		}

		protected override void OnButtonEvent ()
		{
			if (StepController.Instance != null && StepController.Instance.LastStep)
				return;

			// A remembered mid-transition click counts only for the animator state it was made in;
			// once the state changes, the flag is cleared.
			if (clickedInTransition && clickedAnimationState != AnimationStateHash)
				clickedInTransition = false;

			// During a transition, clicks before the set normalized time are dropped, and after it
			// only one click per state is accepted. With 0.25, a click at 0.1 is dropped, one at
			// 0.3 toggles, and a second at 0.5 is dropped.
			if (InTransition)
			{
				if (EndTransition)
				{
					if (clickedInTransition)
					{
						return;
					}
					else
					{
						clickedInTransition = true;
						clickedAnimationState = AnimationStateHash;
					}
				}
				else
				{
					return;
				}
			}
			else
			{
				clickedInTransition = false;
			}

			state.Position1 = !state.Position1InProgress;
		}
	}
}
