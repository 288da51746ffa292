/*
 * Shows or hides its game object as its step range turns active or inactive; in play mode a
 * positive deactivationDelay postpones hiding, and any later change cancels the pending hide.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_Activation")]
	public class StepBehaviour_Activation : StepBehaviour_ActivityBase
	{
		// [Editing Members]
		
		public float deactivationDelay = 0.0f;
		
		// [Methods]

		// Methods: Protected

		protected override void OnActiveChange(bool active)
		{
			if (Application.isPlaying && !active && deactivationDelay > 0.0f)
			{
				Invoke("Deactive", deactivationDelay);
			}
			else
			{
				CancelInvoke("Deactive");
				this.gameObject.SetActive(active);
			}
		}

		// Methods: Private

		private void Deactive()
		{
			this.gameObject.SetActive(false);
		}	
	}
}
