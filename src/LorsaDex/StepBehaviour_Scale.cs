/*
 * Sets the object's local scale to onStep while its step range is active and to outOfStep
 * otherwise, with no play-mode check.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_Scale")]
	public class StepBehaviour_Scale : StepBehaviour_ActivityBase
	{
		// [Editing Members]

		public Vector3 onStep = Vector3.one;
		public Vector3 outOfStep = Vector3.one;
		
		// [Methods]

		// Methods: Protected

		protected override void OnActiveChange(bool active)
		{
			Vector3 targetScale;
			
			if (active)
			{
				targetScale = onStep;
			}
			else
			{
				targetScale = outOfStep;
			}

			this.gameObject.transform.localScale = targetScale;
		}
	}
}
