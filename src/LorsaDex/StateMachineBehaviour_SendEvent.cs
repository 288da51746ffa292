/*
 * On state entry, forwards eventName to every StateMachineEventHandler on the Animator's
 * GameObject. Each handler acts only if its own eventName matches, so one Animator can drive
 * several named reactions.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineBehaviour_SendEvent")]
	public class StateMachineBehaviour_SendEvent : StateMachineBehaviour
	{
		public string eventName;

		StateMachineEventHandler[] handlers = new StateMachineEventHandler[0];

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
			handlers = animator.GetComponents<StateMachineEventHandler>();
			foreach (var handler in handlers)
			{
				handler.NotifyOnStateEnter(eventName, animator, stateInfo, layerIndex);

			}
		}
	}
}
