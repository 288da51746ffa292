/*
 * Animation-event targets that set the global Time.timeScale to the configured value and later
 * restore it to 1.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AnimationEvent_SlowDown")]
	public class AnimationEvent_SlowDown : StepControllerUser
	{
		public float timeScale = 0.75f;
		
		public void SlowDown_Begin()
		{
			Time.timeScale = timeScale;
		}

		public void SlowDown_End()
		{
			Time.timeScale = 1;
		}
	}
}
