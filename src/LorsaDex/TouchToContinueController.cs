/*
 * Runs one touch-to-continue wait at a time. Begin stores a callback and listens to ScreenButton's
 * click. LaunchHelp shows the animated touch prompt after a delay. A click stops the prompt and
 * runs the callback. Quitting a chapter cancels any wait without calling it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/TouchToContinueController")]
	public class TouchToContinueController : MonoBehaviour
	{
		// Singleton

		void	Awake()
		{
			// The prompt stays hidden until help is launched.
			touchCanvasAnimator.gameObject.SetActive(false);
			
			SceneController.onChapterQuit+= OnChapterQuit;
		}
		void	OnDestroy()
		{
			SceneController.onChapterQuit-= OnChapterQuit;
		}

		static TouchToContinueController	instance;
		void		OnEnable()	{ instance = this; }
		void		OnDisable()	{ if (instance == this) instance = null; }
		
		// Properties

		public float		delay;
		
		public static TouchToContinueController		Instance
		{
			get { return instance; }
		}
		
		public Animator		touchCanvasAnimator;
		
		public Text			textComponent;
		
		// Methods

		public void	LaunchHelp()
		{
			// Help is shown only while a wait is in progress; a negative delay shows it at once.
			if (!inProgress)
				return;
			if (delay < 0f)
				_LaunchHelp();
			else
				Invoke("_LaunchHelp", delay);
		}
		public void	Begin(Action onEnd, Color color, bool launchHelp = true)
		{			
			textComponent.color = color;
			Begin(onEnd, launchHelp);
		}
		public void	Begin(Action onEnd, bool launchHelp = true)
		{
			// A second Begin while one is waiting is ignored, so the first callback is kept; the
			// colour overload still recolours the text first.
			if (inProgress)
				return ;
			
			inProgress = true;
			
			user_onEnd = onEnd;
			
			// Set button OnClick handler
			ScreenButton.Instance.Button.onClick+= OnClick;

			if (launchHelp)
				LaunchHelp();
		}
		
		public void	NotifyTouchCanvasOutCompleted()
		{
			touchCanvasAnimator.gameObject.SetActive(false);
			inProgress = false;

			if (user_onEnd != null)
				user_onEnd();
		}


		void End()
		{
			touchCanvasAnimator.gameObject.SetActive(false);
			inProgress = false;
	
			if (user_onEnd != null)
				user_onEnd();
		}
		void OnChapterQuit()
		{
			CancelInvoke("_LaunchHelp");
			// Unsubscribes only when a wait has registered the click handler.
			if (inProgress)
				ScreenButton.Instance.Button.onClick-= OnClick;
			
			touchCanvasAnimator.gameObject.SetActive(false);
			inProgress = false;
			user_onEnd = null;
			
			helpInProgress = false;
		}
		void _LaunchHelp()
		{
			helpInProgress = true;
			
			touchCanvasAnimator.gameObject.SetActive(true);
			touchCanvasAnimator.SetBool("out", false);
		}
		void	StopHelp()
		{
			helpInProgress = false;

			
			touchCanvasAnimator.SetBool("out", true);
		}
		
		void OnClick()
		{
			// Cancels help still waiting for its delay and unsubscribes, so each Begin handles a
			// single click.
			CancelInvoke("_LaunchHelp");
			ScreenButton.Instance.Button.onClick-= OnClick;
			
			if (helpInProgress)
				StopHelp();
			
			End();
		}
		
		bool 		inProgress;
		bool		helpInProgress;
		Action		user_onEnd;
	}
}
