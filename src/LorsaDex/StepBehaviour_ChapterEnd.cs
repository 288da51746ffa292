/*
 * When the step becomes active during play, reports chapter completion with the configured delay.
 * Deactivation does nothing.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_ChapterEnd")]
	public class StepBehaviour_ChapterEnd : StepBehaviour_ActivityBase
	{
		public ChapterEndProperties onStepBegin;
		
		protected override void OnActiveChange(bool active)
		{
			if (!Application.isPlaying)
				return;

			if (active)
				ChapterEndProperties.ChapterEnd(onStepBegin);
		}
	}
}
