/*
 * Singleton that starts the maze once the step controller reaches startMazeStep and handles travel
 * through maze doors. Passing a door stores it and runs a fade-out-then-in transition. Its
 * callback then announces the linked comeback door through the static onEnterByMazeDoor event and
 * jumps the step controller to that door's step.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeManager")]
	public class MazeManager : StepBehaviour
	{
		public static System.Action<MazeDoor, bool> onEnterByMazeDoor;
		public Transform mazeSceneRoot;
		public int startMazeStep = 2;

		MazeBehaviour[] mazeBehaviours;
		static MazeManager instance;

		MazeDoor lastPassedThroughMazeDoor;
		bool passThroughDoorFromLeftToRight;

		bool mazeHasBegun;

		public static MazeManager Instance
		{
			get { return instance; }
		}

		public void NotifyPassThroughMazeDoor(MazeDoor mazeDoor, bool passThroughDoorFromLeftToRight)
		{
			lastPassedThroughMazeDoor = mazeDoor;
			this.passThroughDoorFromLeftToRight = passThroughDoorFromLeftToRight;
			MenuTransitionController.Instance.LaunchTransition(OnComebackFromMazeDoor, null, MenuTransitionController.ETransitionType.FadeOutThenIn, false);
		}

		protected override void OnStepChange (int currentStep, bool firstUpdate)
		{
			// Maze begin is sent at most once, and only in play mode, to the MazeBehaviours
			// gathered under mazeSceneRoot in Awake.
			if (mazeHasBegun)
				return;
			if (Application.isPlaying)
			{
				if (currentStep == startMazeStep)
				{
					mazeHasBegun = true;
					foreach (MazeBehaviour mazeBehaviour in mazeBehaviours)
					{
						mazeBehaviour.NotifyMazeBegin();
					}
				}
			}
		}

		void Awake()
		{
			// A second instance destroys its whole GameObject and returns before collecting maze
			// behaviours.
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}
			mazeBehaviours = mazeSceneRoot.GetComponentsInChildren<MazeBehaviour>();
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		void OnComebackFromMazeDoor()
		{
			// The stored door is cleared at the end, so the callback acts only once per door pass.
			if (lastPassedThroughMazeDoor == null)
				return;
			MazeDoor comebackDoor = lastPassedThroughMazeDoor.mazeDoorLinks.ComebackDoor;
			if (onEnterByMazeDoor != null)
			{
				onEnterByMazeDoor(comebackDoor, passThroughDoorFromLeftToRight);
			}
			StepController.Instance.Step = comebackDoor.Step;
			lastPassedThroughMazeDoor = null;
		}
	}
}
