/*
 * Animator state behaviour that, on entering its state, asks SceneController to complete the
 * chapter after delay seconds, or at once when delay is zero or less.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StateMachineBehaviour_ChapterEnd")]
	public class StateMachineBehaviour_ChapterEnd : StateMachineBehaviour
	{
		public float delay = 1.0f;	
		
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
			
			SceneController.Instance.NotifyChapterCompletion(delay);
		}
	}
}
