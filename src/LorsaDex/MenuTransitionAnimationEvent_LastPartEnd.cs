/*
 * Animation event hook that tells the MenuTransitionController singleton the transition has ended,
 * which resets it and runs its completion callback.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MenuTransitionAnimationEvent_LastPartEnd")]
	[ExecuteInEditMode]
	public class MenuTransitionAnimationEvent_LastPartEnd : MonoBehaviour
	{
		public void LastPartEnd()
		{
			MenuTransitionController.Instance.NotifyLastPartEnd();
		}
	}
}
