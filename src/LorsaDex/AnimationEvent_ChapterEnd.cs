/*
 * Animation-event target that tells SceneController a chapter is complete, passing the configured
 * delay.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AnimationEvent_ChapterEnd")]
	public class AnimationEvent_ChapterEnd : StepControllerUser
	{
		public float delay = 0f;
		
		public void ChapterEnd()
		{
			SceneController.Instance.NotifyChapterCompletion(delay);
		}
	}
}
