/*
 * Base for step behaviours that are simply on or off. IsActive compares the current step with the
 * step or range chosen by range, and endType can force it off at chapter end or on the last step.
 * OnStepChange calls the subclass's OnActiveChange only when the result differs from the previous
 * one or on the first update.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_ActivityBase")]
	public abstract class StepBehaviour_ActivityBase : StepBehaviour
	{
		// [Enums]

		public enum Range
		{
			OnStep,
			BeforeStep,
			AfterStep,
			Range,
			All,
		}
		
		public enum EEndType
		{
			None,
			ChapterEnd,
			LastStep,
		}

		// [Editing Members]
		
		public Range range;
		public EEndType endType;

		public bool externalDeactivation;
		public bool externalActivation;

		// [Old Members]
		
		[SerializeField]
		private int step = 1;
		[SerializeField]
		private int rangeStepBegin = 1;
		[SerializeField]
		private int rangeStepEnd = 1;
		
		// [Methods]

		// Methods: Public

		public int BeginStep
		{
			// BeforeStep gives step - 1 floored at 0, e.g. step 1 gives 0; All gives 0.
			get
			{
				switch (range)
				{
					case Range.OnStep:
					default:
						return step;
					case Range.AfterStep:
						return step;
					case Range.BeforeStep:
						var stepBefore = step - 1;
						if (stepBefore < 0)
						{
							return 0;
						}
						return stepBefore;
					case Range.Range:
						return rangeStepBegin;
					case Range.All:
						return 0;
				}
			}
		}
		
		public bool IsActive
		{
			get
			{
				var chapterEnd = false;

				if (SceneController.Instance != null)
				{
					chapterEnd = SceneController.Instance.ChapterEnd;
				}

				if (endType == EEndType.ChapterEnd && chapterEnd)
				{
					return false;
				}

				var lastStep = false;

				if (StepController.Instance != null)
				{
					lastStep = StepController.Instance.LastStep;
				}
				
				if (endType == EEndType.LastStep && lastStep)
				{
					return false;
				}

				// With current step 3: OnStep with step 3 is true, BeforeStep with step 3 is
				// false, AfterStep with step 2 is true, and Range 2..4 is true.
				switch (range)
				{
					case Range.OnStep:
					default:
						return CurrentStep == step;
					case Range.AfterStep:
						return CurrentStep >= step;
					case Range.BeforeStep:
						return CurrentStep < step;
					case Range.Range:
						return CurrentStep >= rangeStepBegin && CurrentStep <= rangeStepEnd;
					case Range.All:
						return true;
				}
			}
		}
		
		// Methods: Protected
		
		protected abstract void OnActiveChange(bool active);
		
		protected override void OnStepChange(int currentStep, bool firstUpdate)
		{
			var active = IsActive;

			// On the first update the call is forwarded even without a change. In play mode
			// externalDeactivation skips deactivation after the first update and
			// externalActivation skips every activation, while lastActive is still updated.
			if (lastActive != active || FirstUpdate)
			{
				lastActive = active;

				if (Application.isPlaying)
				{
					if (!firstUpdate && !active && externalDeactivation)
					{
						return;
					}

					if (active && externalActivation)
					{
						return;
					}
				}

				OnActiveChange(active);
			}
		}
		
		// Methods: Private

		private bool lastActive = false;
	}
}
