/*
 * Activates the step behaviours found under this object according to the current step number. At
 * play start and at each later scene start, the step is reset to 0 and every behaviour is updated
 * in first-update mode. NextStep then moves through 1..stepCount, and calling it on the last step
 * reports chapter completion instead of advancing. Each Step change re-runs UpdateActivation over
 * the behaviours sorted by stepBehaviourOrder.
 */
using System;
using System.Collections.Generic; 
using UnityEngine;
using selsavio;

namespace LorsaDex
{	
	/*
	 * StepController.cs
	 * Describes steps within chapter.
	 * */
	[AddComponentMenu("LorsaDex/StepController")]
	[ExecuteInEditMode]
	public class StepController : SceneBehaviour
	{
		static StepController instance;
		List<StepBehaviour>	stepBehaviours;
		
		[SerializeField]
		private int			stepCount = 2;
		[SerializeField]
		private int			step = 1;

		// Unity's internal methods
		
		protected override void	OnStart()
		{
			base.OnStart();
			
			instance = this;	
			
			GetStepBehaviours();

			if (Application.isPlaying)
			{
				step = 0;
				UpdateActivation(true);
			}
		}
		protected override void	OnStartScene()
		{			
			base.OnStartScene();
			if (Application.isPlaying)
			{
				// The first scene start was already handled in OnStart.
				if (!FirstSceneStart)
				{
					step = 0;
					UpdateActivation(true);
				}
			}
		}
		// In edit mode
		void			OnEnable()
		{
			instance = this;	
		}
		void			OnDisable()
		{
			if (instance == this)
				instance = null;
			// Drops any NextStep queued by NextStep(delay) so it cannot fire after disabling.
			CancelInvoke("NextStep");
		}

		// Methods

		private void	GetStepBehaviours()
		{
			// Includes inactive children. The list is built only in OnStart, so behaviours added
			// later are not seen.
			stepBehaviours = new List<StepBehaviour>(GetComponentsInChildren<StepBehaviour>(true));
			stepBehaviours.Sort(SortStepBehaviour);
		}
		private int		SortStepBehaviour(StepBehaviour stepBehaviourA, StepBehaviour stepBehaviourB)
		{
			return stepBehaviourA.stepBehaviourOrder.CompareTo(stepBehaviourB.stepBehaviourOrder);
		}
		private void	UpdateActivation(bool firstUpdate = false)
		{	
			ForceStart();
			
			foreach (StepBehaviour stepBehaviour in stepBehaviours)
			{
				if (stepBehaviour == null)
					continue;
				
				stepBehaviour.UpdateStepBehaviour(this, firstUpdate);
			}	
		}
		
		// Properties
		
		public static StepController		Instance
		{
			get { return instance; }
		}

		public bool		LastStep
		{
			get { return step >= stepCount; }
		}
		public int		Step
		{ 
			get { return step; } 
			set { 
				// Clamped to 1..stepCount, e.g. 5 with stepCount 3 becomes 3; an unchanged value
				// skips the update.
				int newStep = Mathf.Clamp(value, 1, stepCount);
				if (step != newStep)
				{
					step = newStep; 
					UpdateActivation();
				} 
			} 
		}
		public int		StepCount
		{ 
			get { return stepCount; }
			set { 
				int newStepCount = value;
				if (newStepCount <= 1)
					newStepCount = 1;
				if (stepCount != newStepCount)
				{
					stepCount = newStepCount;
					// Re-applies the clamp: shrinking stepCount from 5 to 3 while on step 4 moves
					// to step 3.
					Step = step;
				}
			} 
		}
		public void	NextStep()
		{
			CancelInvoke("NextStep");			
			
			// E.g. with stepCount 3 and step 3, the chapter is reported complete and the step
			// stays 3.
			if (LastStep)
			{
				SceneController.Instance.NotifyChapterCompletion();
				UpdateActivation();
				return ;
			}
			Step = Step + 1;
		}
		public void Restart(int restartStep)
		{
			if (restartStep <= 0)
				return;
			// Bypasses the Step clamp, and behaviours update as on a first update.
			step = restartStep;
			UpdateActivation(true);
		}
		public void	NextStep(float delay)
		{
			// Non-positive delays run at once. A queued call is cancelled by any NextStep that
			// runs before it.
			if (delay <= 0.0f)
				NextStep();
			else
				Invoke("NextStep", delay);		
		}
	}
}
