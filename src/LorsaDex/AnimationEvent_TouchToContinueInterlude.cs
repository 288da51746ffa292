using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AnimationEvent_TouchToContinueInterlude")]
	public class AnimationEvent_TouchToContinueInterlude : MonoBehaviour
	{
		// Interlude animation event !

		public		Text		textComponent;
		
		public void CanContinueInterlude()
		{
			// We need to notify canvas right now, befor the delay
			TouchToContinueController.Instance.Begin(OnEnd, textComponent.color, false);
		}
		public void	CanContinueInterlude_Help()
		{
			TouchToContinueController.Instance.LaunchHelp();
		}

		void		Awake()
		{
			animator = GetComponent<Animator>();
		}

		void		OnEnd()
		{
			selsavio.gkAnimatorUtility.SetTrigger(animator, "continue");
		}
		
		Animator	animator;		// Internal
	}	
}
