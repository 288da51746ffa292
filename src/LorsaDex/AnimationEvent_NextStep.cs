/*
 * Animation-event target that calls StepController.NextStep to advance to the next step.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AnimationEvent_NextStep")]
	public class AnimationEvent_NextStep : StepControllerUser
	{
		public void NextStep()
		{
			StepController.NextStep();
		}
	}
}
