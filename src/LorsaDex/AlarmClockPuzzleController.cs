/*
 * Judges the alarm clock puzzle once the clock's letter cluster is assembled. No hand may be held,
 * and the shared time must match timeSolution modulo 12 within solutionTolerance, continuously for
 * correctPositionDurationBeforeComplete seconds. It then asks StepController for the next step
 * once. Hands read InProgress to decide whether they respond to input.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AlarmClockPuzzleController")]
	public class AlarmClockPuzzleController : MonoBehaviour
	{
		public AlarmClockTime   time;
		public float            timeSolution = 23.75f;
		public float            solutionTolerance = 0.125f;
		public float        correctPositionDurationBeforeComplete = 1f;
		public float        nextStepDelay;
		public LetterCluster clockLetterCluster;
		public AlarmClockHand[]   alarmClockHands;

		bool completed;
		float correctPositionTime;
		
		// Singleton
		static AlarmClockPuzzleController instance;
		public static AlarmClockPuzzleController Instance => instance;
		public bool InProgress => !completed && clockLetterCluster.IsObjectAssembled;
		void Awake() 
		{
			// A second instance logs a warning and destroys its own GameObject, keeping the first
			// as Instance.
			if (instance == null) instance = this;
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}
		}
		void OnDestroy() 
		{
			if (instance == this) instance = null;
		}

		void LateUpdate()
		{
			if (completed)
			{
				return;
			}
			// The timer accumulates only across consecutive frames in the correct position.
			if (IsPuzzleInCorrectPosition())
			{
				correctPositionTime += Time.deltaTime;
				if (correctPositionTime >= correctPositionDurationBeforeComplete)
				{
					completed = true;
					OnComplete();
				}
			}
			else
			{
				// Any frame out of tolerance, or with a hand grabbed, restarts the required hold
				// from zero.
				correctPositionTime = 0;
			}
		}
		bool IsPuzzleInCorrectPosition()
		{
			foreach (AlarmClockHand clockHand in alarmClockHands)
			{
				if (clockHand.touchButtonController.controlledButton.Pressed)
				{
					return false;
				}
			}
			// Both values are wrapped into 0 to 12 before comparing. The default solution 23.75
			// becomes 11.75, so a time of 11.8 differs by 0.05 and passes the 0.125 tolerance, and
			// so does -0.25, which wraps to 11.75.
			return Mathf.Abs(Mathf.Repeat(timeSolution,12) - Mathf.Repeat(time.Time,12)) <= solutionTolerance;
		}
		void OnComplete()
		{
			StepController.Instance.NextStep(nextStepDelay); 
		}
	}
}
