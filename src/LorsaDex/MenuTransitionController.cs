/*
 * Singleton that plays menu transitions by switching a sibling ActivationSelector's index, and
 * hands back control through animation events. LaunchTransition stores the callbacks and selects
 * the transition. NotifyFirstPartEnd runs the first callback midway, and NotifyLastPartEnd resets
 * the selector, runs the completion callback and ends the transition.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MenuTransitionController")]
	public class MenuTransitionController : MonoBehaviour
	{
		public enum ETransitionType
		{
			FadeOutThenIn,
			FadeIn
		}

		selsavio.ActivationSelector	selector;

		public bool				InProgress					{ get { return inProgress; } }

		#region SINGLETON
		static MenuTransitionController instance = null;
		public static MenuTransitionController Instance
		{
			get
			{
				return instance;
			}
		}
		#endregion

		Action				onTransitionFirstPartEnd;
		Action				onTransitionComplete;

		bool				inProgress						= false;

		public void LaunchTransition(Action onTransitionFirstPartEnd, Action onTransitionComplete = null, ETransitionType transitionType = ETransitionType.FadeOutThenIn, bool forceTransition = false)
		{
			// A call while a transition runs is ignored unless forced; a forced call replaces both
			// callbacks.
			if (inProgress && forceTransition == false)
				return;

			inProgress						= true;
			this.onTransitionFirstPartEnd	= onTransitionFirstPartEnd;
			this.onTransitionComplete		= onTransitionComplete;

			if (forceTransition)
				selector.SelectedIndex		= 0;
			// Index 0 is idle; FadeOutThenIn selects 1 and FadeIn selects 2. A forced launch
			// passes through 0 first.
			selector.SelectedIndex			= 1 + (int)transitionType;
		}

		public void	NotifyFirstPartEnd()
		{
			if (onTransitionFirstPartEnd != null)
				onTransitionFirstPartEnd();
		}

		public void	NotifyLastPartEnd()
		{
			selector.SelectedIndex	= 0;
			if (onTransitionComplete != null)
				onTransitionComplete();
			// inProgress stays true while the completion callback runs, so a non-forced
			// LaunchTransition made from inside it returns without effect.
			inProgress				= false;
		}


		#region UNITY LIFECYCLE

		void Awake()
		{
			if (instance == null)
				instance = this;
			else if (Application.isPlaying)
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}

			selector					= GetComponent<selsavio.ActivationSelector>();
			selector.SelectedIndex		= 0;
		}
		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
		#endregion
	}
}
