/*
 * Checks the coconut puzzle. Taps on the tree drop its coconuts one per tap, and a tap on a landed
 * coconut bursts it into pieces thrown upward. The second burst moves the chapter from step 1 to
 * 2. A tree on a movable word drops instead on a press of its letters, and a standalone coconut
 * bursts on a quick, still tap but not after a long press.
 */
using System.Linq;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class CoconutTests : GameTestBase
	{
		// A coconut of two kinematic pieces, hanging kinematic from the tree, with a touch zone.
		static Coconut MakeCoconut(Transform tree, Vector2 at)
		{
			// Its own BoxCollider and Rigidbody are 3D. The test expects the setup to leave the
			// body kinematic and the collider off until the coconut falls.
			var coconut = Box<Coconut>("Coconut", tree, at, new Vector2(0.5f, 0.5f));
			coconut.gameObject.AddComponent<BoxCollider>();
			coconut.gameObject.AddComponent<Rigidbody>();
			for (int i = 0; i < 2; ++i)
			{
				var piece = Make<Rigidbody>("Piece" + i, coconut.transform);
				piece.isKinematic = true;
				piece.gameObject.AddComponent<BoxCollider>().enabled = false;
				piece.gameObject.AddComponent<SpriteRenderer>();
			}
			return coconut;
		}

		static Rigidbody Body(Component c) { return c.GetComponent<Rigidbody>(); }

		[Fact]
		public void J33_TapsDropCoconutsAndBurstThemThenTheCountGoesOn()
		{
			CoconutManager tree = null;
			Coconut first = null, second = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				tree = Box<CoconutManager>("Tree", root, new Vector2(0f, 0f), new Vector2(1f, 4f));
				tree.gameObject.AddComponent<CoconutFallCounter>();
				first = MakeCoconut(tree.transform, new Vector2(-1f, 2f));
				second = MakeCoconut(tree.transform, new Vector2(1f, 2f));
				tree.coconuts.Add(first);
				tree.coconuts.Add(second);
			});
			Assert.Equal(1, steps.Step);
			Assert.True(Body(first).isKinematic);
			Assert.False(first.GetComponent<BoxCollider>().enabled);

			// The tap lands inside the tree's 1 by 4 box; only the first coconut in the list
			// falls, and the second stays held.
			Tap(Vector2.zero);
			EngineHost.RunFor(0.2f);
			Assert.False(Body(first).isKinematic);
			Assert.True(first.GetComponent<BoxCollider>().enabled);
			Assert.True(first.transform.position.y < 2f);
			Assert.True(Body(second).isKinematic);

			// The test sets the body kinematic itself to mark the landing before tapping the
			// coconut.
			Body(first).isKinematic = true; // landed
			Tap(first.transform.position);
			Assert.True(first.HadExplode);
			Assert.False(first.GetComponent<BoxCollider>().enabled);
			// GetComponentsInChildren returns the coconut's own Rigidbody first, so skipping one
			// leaves the two pieces.
			foreach (var piece in first.GetComponentsInChildren<Rigidbody>().Skip(1))
			{
				Assert.False(piece.isKinematic);
				Assert.True(piece.GetComponent<BoxCollider>().enabled);
				Assert.True(piece.velocity.y > 0f);
			}
			Assert.Equal(1, steps.Step);

			Tap(Vector2.zero);
			Assert.False(Body(second).isKinematic);
			Body(second).isKinematic = true;
			Tap(second.transform.position);
			Assert.Equal(2, steps.Step);

			// The count goes on once: tapping a burst coconut again leaves the step as it is.
			Tap(second.transform.position);
			Assert.Equal(2, steps.Step);
		}

		[Fact]
		public void MovableTreeDropsOnALetterPressNotOnATap()
		{
			CoconutManager tree = null;
			Coconut coconut = null;
			StartPuzzleChapter(3, root =>
			{
				var word = MakeWord(root, new Vector2(0f, -2f), 3);
				// The tree's collider spans x -0.5 to 0.5 and y -4 to 0. The tap at (0, -0.5) hits
				// the tree, and the one at (-1, -2) falls outside it, on the word's row.
				word.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
				tree = word.gameObject.AddComponent<CoconutManager>();
				tree.isOnMovableTree = true;
				coconut = MakeCoconut(tree.transform, new Vector2(1f, 2f));
				tree.coconuts.Add(coconut);
				word.gameObject.SetActive(true);
			});
			Tap(new Vector2(0f, -0.5f));
			Assert.True(Body(coconut).isKinematic);
			Tap(new Vector2(-1f, -2f));
			Assert.False(Body(coconut).isKinematic);
			// A dropped coconut leaves the manager's list.
			Assert.Empty(tree.coconuts);
		}

		// A burst needs a short touch that stays still; a long press does nothing, and does not spoil the next tap.
		[Fact]
		public void QuickStillTapBurstsTheCoconutALongPressDoesNot()
		{
			OnTouchExplodeCoconut coconut = null;
			StartPuzzleChapter(3, root =>
			{
				coconut = Box<OnTouchExplodeCoconut>("Coconut", root, new Vector2(2f, -2f), new Vector2(0.5f, 0.5f));
				var body = coconut.gameObject.AddComponent<Rigidbody>();
				body.isKinematic = true;
				body.useGravity = false;
			});
			var at = coconut.transform.position;
			// A press held still for 0.6 s and then lifted must not burst it.
			Touch(TouchPhase.Began, at);
			Touch(TouchPhase.Stationary, at);
			EngineHost.RunFor(0.6f);
			Touch(TouchPhase.Ended, at);
			EngineHost.RunFor(1f);
			Assert.True(Body(coconut).isKinematic);

			Tap(at);
			Assert.False(Body(coconut).isKinematic);
			var launch = Body(coconut).velocity.y;
			Assert.True(launch > 0f);
			EngineHost.RunFor(0.3f);
			// After the launch, the upward speed grows instead of falling off.
			Assert.True(Body(coconut).velocity.y > launch);
		}
	}
}
