/*
 * In play mode, when its step range turns active, starts the touch-to-continue prompt with
 * touchColor and shows its help; a touch then advances through NextStepProperties.NextStep with
 * onStepBegin. Turning inactive does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_NextStepOnTouch")]
	public class StepBehaviour_NextStepOnTouch : StepBehaviour_ActivityBase
	{
		// [Editing Members]

		public NextStepProperties onStepBegin;
		
		public Color touchColor = new Color(1.0f, 1.0f, 1.0f);

		// [Methods]

		// Methods: Proteced
		
		protected override void OnActiveChange(bool active)
		{
			if (!Application.isPlaying)
			{
				return;
			}

			if (active)
			{
				TouchToContinueController.Instance.Begin(OnTouch, touchColor, false);
				TouchToContinueController.Instance.LaunchHelp();
			}
		}

		// Methods: Private

		private void OnTouch()
		{
			NextStepProperties.NextStep(onStepBegin);
		}
	}
}
