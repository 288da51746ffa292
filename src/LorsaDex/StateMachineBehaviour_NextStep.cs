/*
 * When its state is entered during play, advances the step through NextStepProperties with the
 * configured delay. Entry in edit mode is ignored.
 */
using UnityEngine;

namespace LorsaDex{
	[AddComponentMenu("LorsaDex/StateMachineBehaviour_NextStep")]
	public class StateMachineBehaviour_NextStep : StateMachineBehaviour
	{
		public NextStepProperties nextStep;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (!Application.isPlaying)
				return;

			NextStepProperties.NextStep(nextStep);
		}
	}
}
