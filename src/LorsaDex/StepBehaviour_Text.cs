/*
 * Fades a text block's canvas renderers in or out when its step activation changes, and plays the
 * matching voice-over as the fade starts. For blocking text it hands control to
 * TouchToContinueController, so the user's touch snaps the fade, then restarts the chapter or
 * advances the step, and finally fires onContinue. On the first update the end state is applied
 * directly; otherwise a fade coroutine runs. Awake is also called by hand from OnActiveChange and
 * guarded by a flag, so cached references exist even if activation arrives first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_Text")]
	public class StepBehaviour_Text : StepBehaviour_ActivityBase
	{
		public Action		onContinue;
		
		// A text can make the next step to not occur until the user has touched
		// his screen to pass to the next step.
		public bool			blockingText;
		/// <summary>
		/// Checked before nextStepAfterBlocking in OnContinue: when both are set, only the chapter
		/// restart happens.
		/// </summary>
		public bool			restartAfterBlocking;
		public bool 		nextStepAfterBlocking = true;
		/// <summary>
		/// With blockingText, touch-to-continue starts as soon as the fade-in begins instead of
		/// half-way through it.
		/// </summary>
		public bool			skippable;

		// Use transitions
		public Transition_Interpolate_CanvasRenderer_Alpha.Properties	fadeIn = new  Transition_Interpolate_CanvasRenderer_Alpha.Properties(selsavio.gkInterpolate.EaseType.EaseInOutQuart);
		public Transition_Interpolate_CanvasRenderer_Alpha.Properties fadeOut = new Transition_Interpolate_CanvasRenderer_Alpha.Properties(selsavio.gkInterpolate.EaseType.Linear);

		private CanvasRenderer[]	canvasRenderers;
		private Text				textComponent;
		
		private bool				awaken;
		private Coroutine			coroutine;
		
		// Can continue to next step if not blockingText before the transition end
		private TransitionHandler	textAppearEnoughToContinueHandler;

		private string				voiceOverId;
		
		protected override
		void		OnActiveChange(bool active)
		{
			// Gathered once, inactive children included, and reused for every later fade.
			if (canvasRenderers == null)
				canvasRenderers = GetComponentsInChildren<CanvasRenderer>(true);
			
			if (Application.isPlaying)
			{	
				Awake();
				
				if (FirstUpdate)
					OnTransitionEnd();
				else if (active)
				{
					ApplyActive();
					
					if (skippable)
						NotifyCanTouchToContinue(); 	// We need to notify canvas right now, before the delay
					
					// don't wait completion if we are unblocking the next step...
					// regardless of the blocking state of the text.
					TransitionHandler handler = null;
					// Only a blocking, non-skippable text waits for the fade-in to reach
					// normalized time 0.5 before accepting a touch. Skippable text was notified
					// just above, and non-blocking text never registers one.
					if (blockingText && !skippable)
						handler = textAppearEnoughToContinueHandler;
					
					// If this component is not active and enabled, no fade is started.
					if (isActiveAndEnabled)
						coroutine = StartCoroutine(Transition_Interpolate_CanvasRenderer_Alpha.DoTransition(canvasRenderers,
						1.0f, fadeIn, new Action(OnTransitionEnd), handler, this.OnTransitionBegin));
				}
				else if (isActiveAndEnabled)
					coroutine = StartCoroutine(Transition_Interpolate_CanvasRenderer_Alpha.DoTransition(canvasRenderers, 
						0.0f, fadeOut, new Action(OnTransitionEnd), null, this.OnTransitionBegin));
			}
			else
				ApplyActive();
		}

		void		Awake()
		{
			if (awaken)
				return ;
			awaken = true;
			
			textComponent = GetComponentInChildren<Text>(true);
			
			// Fires NotifyCanTouchToContinue once the fade-in passes half of its duration.
			textAppearEnoughToContinueHandler = new TransitionHandler(0.5f, OnTextAppearEnoughToContinue);
			
			// The voice-over id is the localisation id of a LocalisedUIText on this object, or
			// else of the last one among its children; with none, voiceOverId stays unset.
			UniLocalisation.LocalisedUIText localisedText = GetComponent<UniLocalisation.LocalisedUIText>();
			if (localisedText == null)
			{
				UniLocalisation.LocalisedUIText[] localisedTextArray = GetComponentsInChildren<UniLocalisation.LocalisedUIText>(true);
				if (localisedTextArray.Length > 0)
					localisedText = localisedTextArray[localisedTextArray.Length-1];
			}
			if (localisedText != null)
				voiceOverId = localisedText.localisedText.LocalisationID;
		}

		void		OnTransitionBegin()
		{
			// Called when either fade starts; the voice-over plays only when IsActive is true,
			// which means the fade-in.
			if (IsActive && VoiceOverManager.Instance != null)
				VoiceOverManager.Instance.PlayVoiceOver(voiceOverId);
		} 
		void		OnTransitionEnd()
		{
			ApplyActive();
			
			// Requests the help prompt once an active text finishes its fade; the controller
			// ignores this unless a touch-to-continue wait is in progress.
			if (IsActive)
				TouchToContinueController.Instance.LaunchHelp();
			SetImmediateActiveState();		// Rely on StepBehaviour_ActivityBase to store the actual state
		}
		
		private void	NotifyCanTouchToContinue()
		{
			// Non-blocking text never registers a touch; the text's colour is passed on to tint
			// the prompt.
			if (blockingText)
				TouchToContinueController.Instance.Begin(OnContinue, textComponent.color, false);
		}
		private void	OnContinue()
		{
			// Stops any running fade and snaps to the final state before the step changes.
			Skip();
			
			if (restartAfterBlocking)
				SceneController.Instance.RestartChapter();
			else if (nextStepAfterBlocking)
				StepController.Instance.NextStep();
			
			if (onContinue != null)
				onContinue();
		}
		private void	Skip()
		{
			if (coroutine != null)
			{
				StopCoroutine(coroutine);
				coroutine = null;	
			}
			ApplyActive();
			SetImmediateActiveState();
		}
		
		void		ApplyActive()
		{
			gameObject.SetActive(IsActive);
		}
		void		SetImmediateActiveState()
		{
			// Outside play mode alpha is left alone, and ApplyActive alone shows or hides the
			// object.
			if (Application.isPlaying)
				Transition_Interpolate_CanvasRenderer_Alpha.InitializeTransition(canvasRenderers, 
					IsActive ? 1.0f : 0.0f);
		}
		
		void		OnTextAppearEnoughToContinue()
		{
			NotifyCanTouchToContinue();
		}
	}
}
