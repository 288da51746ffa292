/*
 * Animation-event target telling TouchToContinueController the touch canvas has finished animating
 * out, so its pending callback runs.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AnimationEvent_NotifyTouchCanvasOutCompleted")]
	public class AnimationEvent_NotifyTouchCanvasOutCompleted : MonoBehaviour
	{
		public void		NotifyTouchCanvasOutCompleted()
		{
			TouchToContinueController.Instance.NotifyTouchCanvasOutCompleted();
		}
	}
}
