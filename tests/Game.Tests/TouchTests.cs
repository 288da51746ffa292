/*
 * Places box-collider objects that set an animator trigger when tapped, feeds touches and the
 * mouse through EngineHost, and checks which objects got the trigger. Tappable gives each object a
 * size, a depth and whether it stops the ray once clicked. Finger turns a world point into a
 * screen touch through Camera.main, so MakeMainCamera has to come first. In these tests the
 * trigger lands on release, and a ray-stopping object keeps larger ones under the same point from
 * being tapped.
 */
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class TouchTests : GameTestBase
	{
		// An object that sets the trigger "Tap" on its animator when tapped.
		static OnTouchSendTriggerToAnimation Tappable(string name, float size, float z, bool blockRay)
		{
			var box = Make<BoxCollider2D>(name);
			box.size = new Vector2(size, size);
			box.transform.position = new Vector3(0f, 0f, z);
			var tap = box.gameObject.AddComponent<OnTouchSendTriggerToAnimation>();
			tap.triggerToSend = "Tap";
			tap.animatorsToSendTriggerOnClick.Add(box.gameObject.AddComponent<Animator>());
			tap.BlockRayOnceClicked = blockRay;
			return tap;
		}

		static bool Tapped(OnTouchSendTriggerToAnimation tap)
		{
			// Reads the trigger as a bool, which is true once the tap has set it.
			return tap.GetComponent<Animator>().GetBool("Tap");
		}

		static Touch Finger(int id, TouchPhase phase, Vector3 world)
		{
			// Camera.main does the world-to-screen step, so the main camera has to exist first.
			return new Touch { fingerId = id, phase = phase, position = Camera.main.WorldToScreenPoint(world) };
		}

		[Fact]
		public void J10_TouchesAndMouseReachTheObjectsUnderThem()
		{
			// Under the finger, smallest first: the small one lets the ray through, the middle one stops it.
			var cam = MakeMainCamera();
			MakeTouchArea();
			var small = Tappable("Small", 0.5f, 0f, false);
			var middle = Tappable("Middle", 1f, 0f, true);
			var large = Tappable("Large", 3f, 0f, false);
			EngineHost.Frame();

			// Finger 3 presses at the origin and then moves a little. The small object records
			// that finger and the latest position.
			EngineHost.SetTouches(Finger(3, TouchPhase.Began, Vector3.zero));
			EngineHost.Frame();
			EngineHost.SetTouches(Finger(3, TouchPhase.Moved, new Vector3(0.01f, 0f, 0f)));
			EngineHost.Frame();
			Assert.Equal(3, small.fingerId);
			Assert.Equal((Vector2)cam.WorldToScreenPoint(new Vector3(0.01f, 0f, 0f)), small.TouchClickLocation);
			EngineHost.SetTouches(Finger(3, TouchPhase.Ended, new Vector3(0.01f, 0f, 0f)));
			EngineHost.Frame();
			// Clearing the touches gives one frame with no finger down after the release.
			EngineHost.SetTouches();
			EngineHost.Frame();
			// The middle box stops the ray once clicked, so the large box under the same point is
			// left out.
			Assert.True(Tapped(small) && Tapped(middle));
			Assert.False(Tapped(large));

			// The mouse, where only the large one is.
			EngineHost.SetMouse(cam.WorldToScreenPoint(new Vector3(1.2f, 0f, 0f)), true);
			EngineHost.Frame();
			Assert.Equal((Vector2)cam.WorldToScreenPoint(new Vector3(1.2f, 0f, 0f)), large.TouchClickLocation);
			EngineHost.SetMouse(cam.WorldToScreenPoint(new Vector3(1.2f, 0f, 0f)), false);
			EngineHost.Frame();
			Assert.True(Tapped(large));
		}

		[Fact]
		public void SmallestColliderComesFirstWhateverItsDepth()
		{
			// The nearer large object is behind the farther small one, which stops the ray.
			MakeMainCamera();
			MakeTouchArea();
			var near = Tappable("Near", 3f, -2f, false);
			var far = Tappable("Far", 1f, 2f, true);
			EngineHost.Frame();
			EngineHost.SetTouches(Finger(0, TouchPhase.Began, Vector3.zero));
			EngineHost.Frame();
			EngineHost.SetTouches(Finger(0, TouchPhase.Ended, Vector3.zero));
			EngineHost.Frame();
			// The small far box comes first and stops the ray, so the near box is never tapped.
			Assert.True(Tapped(far));
			Assert.False(Tapped(near));
		}

		[Fact]
		public void EachFingerReleasesOnlyWhatItHolds()
		{
			MakeMainCamera();
			MakeTouchArea();
			var left = Tappable("Left", 1f, 0f, true);
			left.transform.position = new Vector3(-2f, 0f, 0f);
			var right = Tappable("Right", 1f, 0f, true);
			right.transform.position = new Vector3(2f, 0f, 0f);
			EngineHost.Frame();
			// The two boxes sit 4 units apart and are 1 wide, so each finger is over exactly one
			// of them.
			EngineHost.SetTouches(Finger(1, TouchPhase.Began, left.transform.position), Finger(2, TouchPhase.Began, right.transform.position));
			EngineHost.Frame();
			// Finger 2 lifts while finger 1 stays down, so only the right box is tapped.
			EngineHost.SetTouches(Finger(1, TouchPhase.Stationary, left.transform.position), Finger(2, TouchPhase.Ended, right.transform.position));
			EngineHost.Frame();
			Assert.True(Tapped(right));
			Assert.False(Tapped(left));
			EngineHost.SetTouches(Finger(1, TouchPhase.Ended, left.transform.position));
			EngineHost.Frame();
			Assert.True(Tapped(left));
		}
	}
}
