/*
 * Holds the current interlude state and transition type in one scene instance, which static
 * accessors expose, and raises onInterludeStateChange when the state actually changes. While no
 * instance exists, the static readers fall back to None and Transition. NotifyInterludeEnd reports
 * completion to the chapter manager before it returns the state to None.
 */
using UnityEngine;
using System;

namespace LorsaDex {
  /// <summary>
	/// Used to manage the state of the Interlude.
  /// The system is a simple finite-state-machine, that transits from one INTERLUDE to another
	/// </summary>
  [ExecuteInEditMode]
  [AddComponentMenu("LorsaDex/InterludeStateManager")]
  public class InterludeStateManager : MonoBehaviour {

		// Attributes
		public static Action onInterludeStateChange;
		///< Is called each time the interlude's state is changed.

		private EInterludeState state   = EInterludeState.None;
    private EInterludeTransitionType transitionType   = EInterludeTransitionType.Transition;

		private static InterludeStateManager instance = null;
    public static InterludeStateManager Instance{  get { return instance; }}

    public static EInterludeState State{
			get{
				if( instance == null ) {
					return EInterludeState.None;
				} else {
					return instance.state;
				}
			}
		}

    public static EInterludeTransitionType TransitionType{
			get{
				if( instance == null ) {
					return EInterludeTransitionType.Transition;
				} else {
					return instance.transitionType;
				}
			}
		}

    // Methods
    public EInterludeState GetState() => state;

    public void NotifyInterludeEnd()
    {
      ChapterStateManager.Instance.NotifyChapterFadeInComplete(true);
      SetState(EInterludeState.None);
    }

		/// <summary>
		/// The transition type is stored even when the state is unchanged. The event fires only on
		/// a change, after the new state has been set.
		/// </summary>
		public void SetState(EInterludeState value, EInterludeTransitionType transitionType = EInterludeTransitionType.Transition ) {
      this.transitionType = transitionType;
      if( value != state ) 
			{
				state = value;
				if( onInterludeStateChange != null ) {
					onInterludeStateChange();
				}
			}
		}
    #region MonoBehaviour functions
    void Awake() {
			// This also runs in edit mode, but a second instance is destroyed only in play mode.
			if( instance == null ) {
				instance = this;
			} else if( Application.isPlaying ) {
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(this.gameObject);
			}
		}

		void OnDestroy() {
			// Only the registered instance clears the static, so destroying a duplicate leaves the
			// live singleton in place.
			if( instance == this ) {
				instance = null;
			}
		}
    #endregion
  }
}
