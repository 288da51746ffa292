/*
 * Base for components that react to a StepController's step: UpdateStepBehaviour stores the
 * controller and the first-update flag, then calls OnStepChange with the current step. Without a
 * controller CurrentStep reports 1.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour")]
	public abstract class StepBehaviour : MonoBehaviour
	{
		// [Editor Methods]

		public int stepBehaviourOrder;

		// [Other Members]

		protected StepController stepController;

		// [Methods]

		// Methods: Public

		public int CurrentStep
		{ 
			get
			{
				if (stepController == null)
				{
					return 1;
				}

				return stepController.Step;
			}
		}

		public bool FirstUpdate { get { return firstUpdate; } }

		public void UpdateStepBehaviour(StepController stepController, bool firstUpdate)
		{
			this.stepController = stepController;
			this.firstUpdate = firstUpdate;

			OnStepChange(CurrentStep, firstUpdate);
		}

		// Methods: Protected

		protected abstract void OnStepChange(int currentStep, bool firstUpdate);

		// Methods: Private
		
		private bool firstUpdate = true;
	}
}
