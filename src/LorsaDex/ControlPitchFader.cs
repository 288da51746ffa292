/*
 * Lets a fade controller sweep the pitch controller's lower bound: alpha 0 gives pitchBegin and
 * alpha 1 gives pitchEnd. With the defaults, alpha 0.5 sets pitchMin to 0.75.
 */
using UnityEngine;
using UnityEngine.Audio;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ControlPitchFader")]
	public class ControlPitchFader : FadeControllerComponent
	{
		public ControlPitchAccordinglyToRotation pitchController;
		public float pitchBegin = 0.5f;
		public float pitchEnd = 1f;

		float alpha;

		public override void SetAlpha (float alpha)
		{
			this.alpha = alpha;
			pitchController.pitchMin = Mathf.Lerp(pitchBegin, pitchEnd, alpha);
		}

		public override float GetAlpha ()
		{
			return alpha;
		}
	}
}
