/*
 * Sets the object's local position to onStep while its step range is active and to outOfStep
 * otherwise, with no play-mode check.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_Position")]
	public class StepBehaviour_Position : StepBehaviour_ActivityBase
	{
		// [Editing Members]
		
		public Vector3 onStep = Vector3.zero;
		public Vector3 outOfStep = Vector3.zero;
		
		// [Methods]

		// Methods: Protected
		
		protected override void OnActiveChange(bool active)
		{
			Vector3 targetPos;

			if (active)
			{
				targetPos = onStep;
			}
			else
			{
				targetPos = outOfStep;
			}

			this.gameObject.transform.localPosition = targetPos;
		}
	}
}
