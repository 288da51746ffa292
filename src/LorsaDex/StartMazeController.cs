/*
 * When the maze begins, runs a timed intro. It waits startDelay, opens the main entrance, waits
 * enterCartDelay, runs the cart's entering routine, waits closeDoorDelay, then closes the
 * entrance.
 */
using UnityEngine;
using System.Collections;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StartMazeController")]
	public class StartMazeController : MazeBehaviour
	{
		public MazeCart mazeCart;
		public MazeDoor_MainEntrance mainEntrance;
		public float startDelay = 3f;
		public float enterCartDelay = 3f;
		public float closeDoorDelay;

		public bool dontPlayIntroWhenPlayFromHere = true;

		protected override void OnMazeBegin()
		{
			base.OnMazeBegin();

			StartCoroutine(MazeBeginSequence());
		}

		void Awake()
		{
			mazeCart.enterMainEntrance.InitializePosition();
		}

		IEnumerator MazeBeginSequence()
		{
			yield return new WaitForSeconds(startDelay);
			// The assignment is the yielded value, so the door opens and the coroutine resumes on
			// the next frame.
			yield return mainEntrance.openState.open = true;

			yield return new WaitForSeconds(enterCartDelay);

			yield return mazeCart.enterMainEntrance.StartEnteringMaze();

			yield return new WaitForSeconds(closeDoorDelay);

			mainEntrance.openState.open = false;
		}

	}
}
