/*
 * Drives the float Animator parameter named by stateSpeedParameterName from a curve. On entry and
 * on every state update it reads animator.GetTime(), divides by scaleTimeBase, evaluates the
 * curve, and maps the result between speedMin and speedMax.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineBehaviour_SpeedByTime")]
	public class StateMachineBehaviour_SpeedByTime : StateMachineBehaviour
	{
		public float speedMin = 0f;
		public string stateSpeedParameterName;
		public AnimationCurve speedByNormalizedTime = new AnimationCurve();
		public float scaleTimeBase = 1;
		public float speedMax = 1;
		
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
			UpdateSpeed(animator);
		}
		
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}
		
		override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateUpdate(animator, stateInfo, layerIndex);
			UpdateSpeed(animator);
		}

		void UpdateSpeed(Animator animator)
		{
			float time = (float)animator.GetTime();
			animator.SetFloat(stateSpeedParameterName, GetSpeed(time / scaleTimeBase));
		}

		float GetSpeed(float time)
		{
			// Lerp clamps the curve value to 0..1. With min 0 and max 1, a curve value of 0.5
			// gives speed 0.5, and 1.5 gives 1.
			return Mathf.Lerp(speedMin, speedMax, speedByNormalizedTime.Evaluate(time));
		}
	}
}
