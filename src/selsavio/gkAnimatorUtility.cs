/*
 * Trigger helpers for one Animator or a list of them. Missing animators and empty trigger names
 * are skipped, so optional inspector slots can be left empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace selsavio
{
	public static class gkAnimatorUtility
	{
		// [Methods]
		public static void SetTrigger(Animator animator, string triggerName)
		{
			if (animator == null || string.IsNullOrEmpty(triggerName))
				return;
			animator.SetTrigger(triggerName);
		}

		// forceAnimatorEnable enables each animator before its trigger is set.
		public static void SetTrigger(List<Animator> animators, string triggerName, bool forceAnimatorEnable)
		{
			if (animators == null)
				return;
			for (int i = 0; i < animators.Count; i++)
			{
				if (forceAnimatorEnable && animators[i] != null)
					animators[i].enabled = true;
				SetTrigger(animators[i], triggerName);
			}
		}

		public static void ResetTrigger(Animator animator, string triggerName)
		{
			if (animator == null || string.IsNullOrEmpty(triggerName))
				return;
			animator.ResetTrigger(triggerName);
		}

		public static void ResetTrigger(List<Animator> animators, string triggerName)
		{
			if (animators == null)
				return;
			for (int i = 0; i < animators.Count; i++)
				ResetTrigger(animators[i], triggerName);
		}
	}
}
