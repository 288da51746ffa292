/*
 * On each SetTrigger animation event during play, fires triggerName on the next Animator in the
 * list, walking the list once in order. The position resets when the component is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AnimationEvent_SetTriggerSequence")]
	public class AnimationEvent_SetTriggerSequence : MonoBehaviour
	{
		public string triggerName;
		public List<Animator> animators;
		int currentAnimatorIndex = 0;

		public void SetTrigger()
		{
			if (!Application.isPlaying)
				return;

			var animator = NextAnimator();
			if (animator == null)
				return;
			selsavio.gkAnimatorUtility.SetTrigger(animator, triggerName);
		}

		Animator NextAnimator()
		{
			// Past the end this returns null, so further events do nothing until the component is
			// re-enabled.
			if (currentAnimatorIndex < 0 || currentAnimatorIndex >= animators.Count) return null;
			var animator = animators[currentAnimatorIndex];
			currentAnimatorIndex++;
			return animator;
		}

		void OnEnable()
		{
			currentAnimatorIndex = 0;
		}
	}
}
