/*
 * Switches an ActivationSelector to index 1 when a StepBehaviour_Transform finishes its in
 * transition, and back to 0 when its out transition ends; it starts at 0.
 */
using UnityEngine;

namespace LorsaDex
{
	/*
	 * Notify activator.
	 */
	[ExecuteInEditMode]
	public class StepBehaviour_Transform_TransitionEndActivator : MonoBehaviour
	{
		public StepBehaviour_Transform	stepTransform;
		public selsavio.ActivationSelector	activator;

		private void	Awake()
		{
			// These subscriptions are removed in OnDestroy, so the transform behaviour stops
			// calling back into a destroyed object.
			stepTransform.transition_In.onEnd+= OnTransitionInEnd;		
			stepTransform.transition_Out.onEnd+= OnTransitionOutEnd;
			activator.SelectedIndex = 0;
		}
		private void	OnDestroy()
		{
			if (stepTransform != null)
			{		
				stepTransform.transition_In.onEnd-= OnTransitionInEnd;		
				stepTransform.transition_Out.onEnd-= OnTransitionOutEnd;
			}
		}
		
		private void	OnTransitionInEnd()
		{
			activator.SelectedIndex = 1;
		}
		private void	OnTransitionOutEnd()
		{
			activator.SelectedIndex = 0;
		}
	}
}
