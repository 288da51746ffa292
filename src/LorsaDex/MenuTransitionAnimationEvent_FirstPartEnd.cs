/*
 * Animation event hook that tells the MenuTransitionController singleton the transition's first
 * part has ended, which runs its first-part callback.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MenuTransitionAnimationEvent_FirstPartEnd")]
	[ExecuteInEditMode]
	public class MenuTransitionAnimationEvent_FirstPartEnd : MonoBehaviour
	{
		public void FirstPartEnd()
		{
			MenuTransitionController.Instance.NotifyFirstPartEnd();
		}
	}
}
