/*
 * Base receiver for StateMachineBehaviour_SendEvent. NotifyOnStateEnter passes only exact
 * eventName matches to the virtual OnStateEnter, which subclasses override; the base version does
 * nothing.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineEventHandler")]
	public class StateMachineEventHandler : MonoBehaviour
	{
		public string eventName;

		public void NotifyOnStateEnter(string eventName, Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (this.eventName != eventName)
				return;

			OnStateEnter(animator, stateInfo, layerIndex);
		}

		protected virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{

		}
	}
}
