/*
 * Freezes the Animator on state entry by setting its speed to 0, then restores speed 1 after delay
 * seconds. The restore runs in a coroutine on the StateMachineBehaviourHelper, which must be on
 * the Animator's GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex{
    [AddComponentMenu("LorsaDex/StateMachineBehaviour_WaitForBegin")]
	public class StateMachineBehaviour_StartDelay : StateMachineBehaviour
	{
		public float delay = 1;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            animator.speed = 0;

			StateMachineBehaviourHelper helper = animator.GetComponent<StateMachineBehaviourHelper>();
			helper.StartCoroutine(StartState(animator));
        }

		IEnumerator StartState(Animator animator)
		{
			// WaitForSeconds uses scaled time, so a lowered Time.timeScale stretches this delay.
			yield return new WaitForSeconds(delay);
			animator.speed = 1;
		}
    }
}
