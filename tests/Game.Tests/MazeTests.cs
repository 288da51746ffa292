/*
 * Drives the maze chapter through its doors and lever. StartMaze builds chapter 5 with a draggable
 * cart carrying the components for the main entrance, for entering a door and for leaving one,
 * plus three doors (A leading to B or C) and a lever that picks between B and C. The tests move
 * things with steps, touches, taps, frames and animation events sent by hand. They then check door
 * states, the cart's position and depth, the camera following it, and the chapter step. The fields
 * keep what StartMaze's callback builds so the test can reach it afterwards.
 */
using System.Collections.Generic;
using Player;
using selsavio;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class MazeTests : GameTestBase
	{
		gkDragging_Pull_Joint2D puller;
		MazeDoor_MainEntrance mainEntrance;
		MazeDoor doorA, doorB, doorC;
		MazeLeverState lever;
		PanCamera panCamera;

		// A door at x whose cart goes in on its right (1 unit, 2 deeper) and comes out of its mirror on the left.
		static MazeDoor MakeDoor(string name, Transform parent, float x, int step)
		{
			var door = Make<MazeDoor>(name, parent);
			door.transform.position = new Vector3(x, 0f, 0f);
			// The step the chapter moves to when the cart comes out of this door; the first test
			// reaches C's step 4.
			door.step = step;
			door.openState = door.gameObject.AddComponent<MazeDoorOpenState>();
			door.mazeDoorLinks = door.gameObject.AddComponent<MazeDoorLinks>();
			door.entranceZone = Child<MazeDoorEntranceZone>("Zone", door.transform, Vector3.zero);
			door.entranceZone.size = 1f;
			// Targets as offsets from the door: depth runs from 1 left to 1 right and 2 deeper in
			// z, movement ends 1 right, and slowing starts 2 right. For A at x 6 that gives depth
			// to z 2 at x 7, an end at x 7 and slow-down from x 8, which the first test's x ≥ 7
			// and z > 1 check.
			door.depthBegin = Child<MazeDoorEntranceTarget>("Depth begin", door.transform, new Vector3(-1f, 0f, 0f));
			door.depthEnd = Child<MazeDoorEntranceTarget>("Depth end", door.transform, new Vector3(1f, 0f, 2f));
			door.movementEnd = Child<MazeDoorEntranceTarget>("End", door.transform, new Vector3(1f, 0f, 0f));
			door.scaleFactorStart = Child<MazeDoorEntranceTarget>("Scale", door.transform, Vector3.zero);
			door.scaleFactorStart.transform.localScale = new Vector3(0.5f, 1f, 1f);
			door.movementBeginDeccelerate = Child<MazeDoorEntranceTarget>("Slow down", door.transform, new Vector3(2f, 0f, 0f));
			return door;
		}

		// Door A (step 2) leads to B (step 3) with the lever in its first position, to C (step 4) in its second.
		StepController StartMaze()
		{
			// The camera comes first so that PanCamera can be put on Camera.main inside the
			// callback.
			MakeMainCamera();
			return StartChapter(5, root =>
			{
				var maze = new GameObject("Maze").transform;
				maze.SetParent(root, false);
				var manager = maze.gameObject.AddComponent<MazeManager>();
				manager.mazeSceneRoot = maze;
				maze.gameObject.AddComponent<MazeDoorManager>();

				// MakeCart gives the puller with its rigidbody and drag handle; every cart
				// component below is given that same rigidbody and puller.
				puller = MakeCart(maze, Vector3.zero);
				var cart = puller.gameObject;
				var left = new GameObject("Left").transform;
				var right = new GameObject("Right").transform;
				left.SetParent(cart.transform, false);
				right.SetParent(cart.transform, false);
				var exit = cart.AddComponent<CartPassThroughMazeDoor_Exit>();
				exit.rigidbodyComponent = puller.rigidBodyToDrag;
				exit.puller = puller;
				exit.scalePivotLeft = left;
				exit.scalePivotRight = right;
				var enter = cart.AddComponent<CartPassThroughMazeDoor_Enter>();
				enter.rigidbodyComponent = puller.rigidBodyToDrag;
				enter.puller = puller;
				enter.scalePivotLeft = left;
				enter.scalePivotRight = right;
				// The camera follows the cart. The enter component gets it too, and the first test
				// expects the camera's x to match the cart's after each move.
				panCamera = Camera.main.gameObject.AddComponent<PanCamera>();
				panCamera.target = cart.transform;
				panCamera.camera = Camera.main;
				panCamera.width = 40f;
				enter.panCamera = panCamera;

				mainEntrance = Make<MazeDoor_MainEntrance>("Main entrance", maze);
				mainEntrance.openState = mainEntrance.gameObject.AddComponent<MazeDoorOpenState>();
				mainEntrance.openState.open = false;
				// Movement starts at x -8, where the first test finds the cart before the step,
				// and slows from x -6.
				mainEntrance.movementStart = Child<MazeDoorEntranceTarget>("Start", maze, new Vector3(-8f, 0f, 0f));
				mainEntrance.movementBeginDeccelerate = Child<MazeDoorEntranceTarget>("Slow down", maze, new Vector3(-6f, 0f, 0f));
				var enterMain = cart.AddComponent<CartPassThroughMazeDoor_EnterMainEntrance>();
				enterMain.rigidbodyComponent = puller.rigidBodyToDrag;
				enterMain.puller = puller;
				enterMain.door = mainEntrance;
				var start = Make<StartMazeController>("Start", maze);
				start.mazeCart = cart.AddComponent<MazeCart>();
				start.mazeCart.enterMainEntrance = enterMain;
				start.mainEntrance = mainEntrance;
				// The first test waits 0.6 seconds at a time, past these 0.5-second delays: the
				// door is open after the first wait and the cart is moving after the second.
				start.startDelay = start.enterCartDelay = 0.5f;
				start.closeDoorDelay = 0.2f;

				// Doors at x 6, 3 and -3; the cart drives in from -8 and stops between -6 and -4.
				doorA = MakeDoor("A", maze, 6f, 2);
				doorB = MakeDoor("B", maze, 3f, 3);
				doorC = MakeDoor("C", maze, -3f, 4);
				// Only A has links; the lever's position decides whether they lead to B or C.
				doorA.mazeDoorLinks.linkedDoors = new List<MazeDoor> { doorB, doorC };

				lever = MakeLever(maze, new Vector3(-5f, 3f, 0f));
				var doors = lever.gameObject.AddComponent<MazeLever_DoorController>();
				doors.mazeLeverState = lever;
				doors.openInPosition1.Add(doorB);
				doors.openInPosition2.Add(doorC);
			});
		}

		/// <summary>
		/// Builds a tappable lever. A collider and gkButton take the tap, ToggleMazeLeverState
		/// turns it into a request on the state, and the animation controller drives the Animator.
		/// The second test finds that Animator in its position1 state after two frames.
		/// </summary>
		static MazeLeverState MakeLever(Transform parent, Vector3 position)
		{
			var go = new GameObject("Lever");
			go.transform.SetParent(parent, false);
			go.transform.position = position;
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<gkButton>();
			var state = go.AddComponent<MazeLeverState>();
			var animation = go.AddComponent<MazeLeverAnimationController>();
			animation.state = state;
			animation.animator = go.AddComponent<Animator>();
			var toggle = go.AddComponent<ToggleMazeLeverState>();
			toggle.state = state;
			toggle.animationController = animation;
			return state;
		}

		[Fact]
		public void J28_TheCartEntersTheMazeAndGoesThroughTheDoorTheLeverOpens()
		{
			var steps = StartMaze();
			var cart = puller.transform;
			var button = puller.draggingHandle.button;
			Assert.Equal(-8f, cart.position.x, 3);

			// At its step the maze opens its main door, drives the cart in, and closes the door behind it.
			steps.NextStep();
			EngineHost.RunFor(0.6f);
			Assert.True(mainEntrance.openState.open);
			EngineHost.RunFor(0.6f);
			// The drag handle's button is off while the cart is driven, and on again once the cart
			// has stopped inside.
			Assert.False(button.enabled);
			Assert.True(cart.position.x > -8f);
			EngineHost.RunFor(5f);
			Assert.False(mainEntrance.openState.open);
			Assert.True(button.enabled);
			Assert.InRange(cart.position.x, -6f, -4f);
			Assert.Equal(cart.position.x, Camera.main.transform.position.x, 1);

			// The lever turned to its second position closes B and opens C once its clip is over (its end event).
			Tap(lever.transform.position);
			Assert.True(doorB.openState.open);
			// The test plays the clip's states and sends PositionChangeEnd itself, taking the
			// place of the clip's end event.
			lever.GetComponent<Animator>().Play("ToPosition2");
			EngineHost.Frames(10);
			lever.SendMessage("PositionChangeEnd");
			lever.GetComponent<Animator>().Play("position2");
			EngineHost.Frame();
			Assert.False(doorB.openState.open);
			Assert.True(doorC.openState.open);

			// The cart pulled to door A and let go drives itself in; after the fade it comes out of C, on C's step.
			var from = cart.position;
			// The drag goes in 40 steps to x 5.5, just short of door A at 6, and holds there for
			// 60 more moves before the release.
			Touch(TouchPhase.Began, from);
			for (int i = 1; i <= 40; ++i)
				Touch(TouchPhase.Moved, Vector3.Lerp(from, new Vector3(5.5f, 0f, 0f), i / 40f));
			for (int i = 0; i < 60; ++i)
				Touch(TouchPhase.Moved, new Vector3(5.5f, 0f, 0f));
			Touch(TouchPhase.Ended, new Vector3(5.5f, 0f, 0f));
			Assert.False(button.enabled);
			EngineHost.RunFor(2f);
			Assert.True(cart.position.x >= 7f);
			Assert.True(cart.position.z > 1f);
			Assert.True(MenuTransitionController.Instance.InProgress);

			// Running the fade to its end puts the cart on C's side, between -4 and -1, and the
			// chapter on C's step.
			GameHost.PlayTransition();
			Assert.Equal(4, steps.Step);
			Assert.InRange(cart.position.x, -4f, -1f);
			Assert.InRange(Camera.main.transform.position.x - cart.position.x, -0.5f, 0.5f);
			// Three seconds later the cart has stopped back on the plane at z 0, with its handle
			// usable again.
			EngineHost.RunFor(3f);
			Assert.True(button.enabled);
			Assert.InRange(cart.position.x, -1f, 1f);
			Assert.Equal(0f, cart.position.z, 3);
		}

		[Fact]
		public void LeverChangesAfterItsClipCanBeTurnedBackMidwayAndResetsOnComeback()
		{
			MakeMainCamera();
			var maze = new GameObject("Maze").transform;
			// Built inactive, with no chapter or cart, so every component starts together once the
			// maze is activated.
			maze.gameObject.SetActive(false);
			var b = MakeDoor("B", maze, 3f, 3);
			var c = MakeDoor("C", maze, -3f, 4);
			var lever = MakeLever(maze, new Vector3(0f, 3f, 0f));
			var doors = lever.gameObject.AddComponent<MazeLever_DoorController>();
			doors.mazeLeverState = lever;
			doors.openInPosition1.Add(b);
			doors.openInPosition2.Add(c);
			var closedSign = new GameObject("Closed sign");
			// The sign's objects are on while C is closed and go off once C opens, as the asserts
			// show.
			var sign = c.gameObject.AddComponent<MazeDoorOpenState_Activator>();
			sign.openState = c.openState;
			sign.gameObjectsToActivate = new List<GameObject> { closedSign };
			var grid = c.gameObject.AddComponent<MazeDoorGridController>();
			grid.openState = c.openState;
			grid.gridAnimator = new GameObject("Grid").AddComponent<Animator>();
			// A second lever state with this lever as its master; its Position1InProgress is
			// checked alongside the master's.
			var slave = new GameObject("Other lever").AddComponent<MazeLeverState>();
			slave.master = lever;
			maze.gameObject.SetActive(true);
			EngineHost.Frames(2);
			var animator = lever.GetComponent<Animator>();
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("position1"));
			Assert.True(b.openState.open);
			Assert.False(c.openState.open);
			Assert.True(closedSign.activeSelf);

			// A tap asks for the second position; the doors wait for the clip's end.
			Tap(lever.transform.position);
			// The tap leaves Position1 true with nothing in progress; only the animator's
			// position1 bool turns false, which is the request for position 2.
			Assert.True(lever.Position1);
			Assert.False(lever.Position1InProgress);
			Assert.False(slave.Position1InProgress);
			Assert.False(animator.GetBool("position1"));
			// Early in the clip taps are ignored; past a quarter one tap turns it back, once per clip.
			animator.Play("ToPosition2", 0, 0.1f);
			Tap(lever.transform.position);
			Assert.False(lever.Position1InProgress);
			animator.Play("ToPosition2", 0, 0.5f);
			Tap(lever.transform.position);
			Assert.True(lever.Position1InProgress);
			Tap(lever.transform.position);
			Assert.True(lever.Position1InProgress);
			// ToPosition1 is a new clip, so one tap past its quarter is taken again and cancels
			// the turn back.
			animator.Play("ToPosition1", 0, 0.5f);
			Tap(lever.transform.position);
			Assert.False(lever.Position1InProgress);
			Assert.True(b.openState.open);

			// The end event applies the last request the taps left, position 2.
			lever.SendMessage("PositionChangeEnd");
			EngineHost.Frames(2);
			Assert.False(lever.Position1);
			Assert.False(b.openState.open);
			Assert.True(c.openState.open);
			Assert.False(closedSign.activeSelf);
			Assert.True(grid.gridAnimator.GetBool("open"));

			// Coming back through a door whose links reset the lever: the doors follow at once, and the open one is taken.
			var a = MakeDoor("A", maze, 6f, 2);
			a.mazeDoorLinks.linkedDoors = new List<MazeDoor> { b, c };
			a.mazeDoorLinks.leverStateToResetOnComeback = lever;
			Assert.Same(b, a.mazeDoorLinks.ComebackDoor);
			Assert.True(lever.Position1);
			Assert.True(b.openState.open);
			Assert.False(c.openState.open);
			// The clip taking the lever back ends there.
			lever.SendMessage("PositionChangeEnd");
			Assert.True(lever.Position1);
		}

		[Fact]
		public void DoorGridStartsInItsStateAndTheCaptionShowsTheIndexInTheEditor()
		{
			var door = new GameObject("Door");
			// Inactive until state, grid and caption are wired, so the grid starts from the closed
			// state.
			door.SetActive(false);
			var state = door.AddComponent<MazeDoorOpenState>();
			state.open = false;
			var grid = door.AddComponent<MazeDoorGridController>();
			grid.openState = state;
			grid.gridAnimator = door.AddComponent<Animator>();
			var caption = door.AddComponent<MazeDoorIndexCaption>();
			caption.mazeDoorIndex = door.AddComponent<MazeDoorIndex>();
			caption.mazeDoorIndex.index = "C";
			caption.textMesh = door.AddComponent<TextMesh>();
			door.SetActive(true);
			// A closed door's grid starts straight in its Close state.
			Assert.True(grid.gridAnimator.GetCurrentAnimatorStateInfo(0).IsName("Close"));

			// While playing, a frame leaves the caption without the index; with playing off, as in
			// the editor, the next frame writes C.
			EngineHost.Frame();
			Assert.NotEqual("C", caption.textMesh.text);
			EngineHost.SetPlaying(false);
			EngineHost.Frame();
			Assert.Equal("C", caption.textMesh.text);
		}
	}
}
