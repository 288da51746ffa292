/*
 * Serializable trigger settings, plus a coroutine that waits the delay if it is positive,
 * optionally re-enables the Animator, then fires the trigger through selsavio.gkAnimatorUtility.
 * Both constructors default the delay to 0 and forceEnableAnimator to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[Serializable]
	public class SetTriggerProperties
	{
		public string triggerName;
		public float delay;
		public bool forceEnableAnimator;

		public SetTriggerProperties()
		{
			this.triggerName = string.Empty;
			this.delay = 0;
			this.forceEnableAnimator = true;
		}

		public SetTriggerProperties(string triggerName)
		{
			this.triggerName = triggerName;
			this.delay = 0;
			this.forceEnableAnimator = true;
		}

		public static IEnumerator SetTrigger(Animator animator, SetTriggerProperties properties)
		{
			if (properties.delay > 0)
				yield return new WaitForSeconds(properties.delay);

			// Turns back on an Animator that StateMachineBehaviour_DeactivateAnimator may have
			// disabled.
			if (properties.forceEnableAnimator)
				animator.enabled = true;

			selsavio.gkAnimatorUtility.SetTrigger(animator, properties.triggerName);
		}
	}
}
