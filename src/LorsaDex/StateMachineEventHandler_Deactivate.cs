/*
 * Handler that calls Activate(false) on the assigned selsavio.ActivationGroup when its named state
 * event arrives.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineEventHandler_Deactivate")]
	public class StateMachineEventHandler_Deactivate : StateMachineEventHandler
	{
		public selsavio.ActivationGroup toDeactivate;

		protected override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			toDeactivate.Activate(false);
		}
	}
}
