/*
 * When the step becomes active during play, advances to the next step with the configured delay.
 * Deactivation is ignored.
 */
using UnityEngine;

namespace LorsaDex{
	[AddComponentMenu("LorsaDex/StepBehaviour_NextStep")]
	public class StepBehaviour_NextStep : StepBehaviour_ActivityBase
	{
		public NextStepProperties onStepBegin;
		
		protected override void OnActiveChange(bool active)
		{
			if (!Application.isPlaying)
				return;

			if (active)
				NextStepProperties.NextStep(onStepBegin);
		}
	}
}
