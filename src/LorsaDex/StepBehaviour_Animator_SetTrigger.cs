/*
 * Mirrors a step's active state onto this object's Animator during play. Becoming active fires the
 * begin trigger and going inactive fires the end trigger, each through the delayed
 * SetTriggerProperties coroutine.
 */
using UnityEngine;

namespace LorsaDex{
	[AddComponentMenu("LorsaDex/StepBehaviour_Animator_SetTrigger")]
	public class StepBehaviour_Animator_SetTrigger : StepBehaviour_ActivityBase
	{
		Animator animator;

		public SetTriggerProperties onStepBegin = new SetTriggerProperties("OnStepBegin");
		public SetTriggerProperties onStepEnd = new SetTriggerProperties("OnStepEnd");

		protected override void OnActiveChange(bool active)
		{
			if (!Application.isPlaying)
				return;

			if (!isActiveAndEnabled)
				return;

			if (active)
			{
				// The opposite trigger is reset first so that one left pending from the previous
				// change cannot fire after this one.
				selsavio.gkAnimatorUtility.ResetTrigger(animator, onStepEnd.triggerName);
				StartCoroutine(SetTriggerProperties.SetTrigger(animator, onStepBegin));
			}
			else
			{
				selsavio.gkAnimatorUtility.ResetTrigger(animator, onStepBegin.triggerName);
				StartCoroutine(SetTriggerProperties.SetTrigger(animator, onStepEnd));
			}
		}

		void Awake()
		{
			if (!Application.isPlaying)
				return;

			animator = GetComponent<Animator>();
		}

		void OnEnable()
		{
			selsavio.gkAnimatorUtility.ResetTrigger(animator, onStepBegin.triggerName);
			selsavio.gkAnimatorUtility.ResetTrigger(animator, onStepEnd.triggerName);
		}
	}
}
