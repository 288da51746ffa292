/*
 * Destroys the Animator component itself, not its GameObject, as soon as the state holding this
 * behaviour is entered.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineBehaviour_RemoveAnimator")]
	public class StateMachineBehaviour_RemoveAnimator : StateMachineBehaviour
	{
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
			Destroy(animator);
		}
	}
}
