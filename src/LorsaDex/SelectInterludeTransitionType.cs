/*
 * On enable, plays the Transition animator state when the interlude transition type is Transition,
 * which is also the default when no manager exists; otherwise it plays Launch.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex {
  [AddComponentMenu("LorsaDex/SelectInterludeTransitionType")]
  public class SelectInterludeTransitionType : MonoBehaviour {

		// Attributes
	
		public Animator animator;
		
    // Methods
    void OnEnable()
    {
      if( InterludeStateManager.TransitionType == EInterludeTransitionType.Transition ) {
				animator.Play("Transition");
			} else {
				animator.Play("Launch");
			}
    }
  }
}
