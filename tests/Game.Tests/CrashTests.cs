/*
 * Exercises the crash groups. They keep their parts' bodies kinematic while the crash clip moves
 * them. At the clip's end event, they move the parts under crashedPartRoot, make the bodies
 * dynamic and give them the clip's motion as velocity. The 2D group uses the rates measured on
 * recording parts and preset values on the others; the 3D group's bodies get a quarter of the
 * measured rates. A further test sends trigger messages straight to two area effectors, and each
 * test expects no error to have been logged.
 */
namespace Game.Tests
{
	// J32: crashes. The crash clip moves the parts and sends the group's begin and end events; physics then carries them on.
	public class CrashTests : LoggedErrorsTestBase
	{
		// The scene's objects wake together when it is shown.
		static Transform Scene()
		{
			var scene = new GameObject("Scene");
			// Built inactive, so the components wake only when the test switches the parent on
			// after filling their fields.
			scene.SetActive(false);
			return scene.transform;
		}

		// Moves and turns the parts as the clip would, for half a second.
		static void Animate(Transform[] parts, Vector3 move, float turn)
		{
			for (int i = 0; i < 30; ++i)
			{
				foreach (var part in parts)
				{
					// Each of the 30 frames adds a thirtieth of the move and the turn, so the rate
					// stays constant over the half second.
					part.position += move / 30f;
					part.Rotate(0, 0, turn / 30f);
				}
				EngineHost.Frame();
			}
		}

		[Fact]
		public void J32_CarPartsCarryTheCrashMotionOn()
		{
			var car = Make<CarCrash_PhysicGroup>("Car", Scene());
			car.crashedPartRoot = new GameObject("Crashed").transform;
			var door = Make<CarCrash_PhysicPart>("Door", car.transform);
			// Only the door records the clip's motion; the wheel's velocity and spin are set
			// beforehand and are expected back unchanged.
			door.record = true;
			var doorBody = door.gameObject.AddComponent<Rigidbody2D>();
			doorBody.gravityScale = 0;
			var wheel = Make<CarCrash_PhysicPart>("Wheel", car.transform);
			wheel.velocity = new Vector2(1, 2);
			wheel.angularVelocity = -90;
			var wheelBody = wheel.gameObject.AddComponent<Rigidbody2D>();
			car.transform.parent.gameObject.SetActive(true);
			Assert.True(doorBody.isKinematic);

			car.SendMessage("OnBeginCrashAnimation");
			Animate(new[] { door.transform }, new Vector3(3, 1, 0), 45);
			car.SendMessage("OnEndCrashAnimation");

			Assert.Same(car.crashedPartRoot, door.transform.parent);
			Assert.False(doorBody.isKinematic);
			// The door went 3 right, 1 up and 45 degrees in 0.5 s, which gives 6, 2 and 90 degrees
			// a second.
			Assert.Equal(6f, doorBody.velocity.x, 2);
			Assert.Equal(2f, doorBody.velocity.y, 2);
			Assert.Equal(90f, doorBody.angularVelocity, 2);
			Assert.Equal(new Vector2(1, 2), wheelBody.velocity);
			Assert.Equal(-90f, wheelBody.angularVelocity);

			// Physics goes on the way the clip went: the door keeps moving right and turning counterclockwise.
			var x = door.transform.position.x;
			EngineHost.Frames(6);
			Assert.True(door.transform.position.x > x);
			// Six more frames at 90 degrees a second add about 9 degrees to the 45, near 54.
			Assert.InRange(door.transform.eulerAngles.z, 46f, 60f);
			Assert.Equal("", errors.ToString());
		}

		[Fact]
		public void J32_CrashGroupHandsItsMotionToBodiesAndPlaysPhysics()
		{
			var car = Make<Crash_PhysicGroup>("Car", Scene());
			car.crashedPartRoot = new GameObject("Crashed").transform;
			car.physicalGroup = car.gameObject.AddComponent<AnimationTracker.PhysicalGroup>();
			var part = Make<Crash_PhysicPart>("Hood", car.transform);
			var body = part.gameObject.AddComponent<Rigidbody>();
			body.useGravity = false;
			car.physicalGroup.dynamicBodies.Add(body);
			car.transform.parent.gameObject.SetActive(true);
			EngineHost.Frame();
			Assert.True(body.isKinematic);

			car.SendMessage("OnBeginCrashAnimation");
			Animate(new[] { part.transform }, new Vector3(4, 0, 0), 30);
			car.SendMessage("OnEndCrashAnimation");
			EngineHost.Frame();

			Assert.True(car.physicalGroup.RuntimePlaying);
			Assert.False(body.isKinematic);
			Assert.Same(car.crashedPartRoot, part.transform.parent);
			// The clip moved 4 units and 30 degrees in 0.5 s, which is 8 units and 60 degrees a
			// second. The body gets a quarter, 2 units and 15 degrees a second, so one more frame
			// adds about 0.25 degrees.
			Assert.Equal(8f * 0.25f, body.velocity.x, 2);
			Assert.Equal(60f * 0.25f * Mathf.Deg2Rad, body.angularVelocity.z, 2);
			Assert.InRange(part.transform.eulerAngles.z, 30.1f, 31f);
			Assert.Equal("", errors.ToString());
		}

		// Both effectors push the bodies in their trigger along their right; a disabled one does not.
		[Fact]
		public void J32_AreaEffectorsPushAlongTheirRight()
		{
			var effector = Make<Crash_AreaEffector>("Wind");
			effector.transform.rotation = Quaternion.Euler(0, 0, 90);
			effector.forceMode = ForceMode.VelocityChange;
			effector.force = 0.5f;
			var old = effector.gameObject.AddComponent<AeraEffector>();
			old.forceMode = ForceMode.Impulse;
			old.force = 1f;
			var body = Make<Rigidbody>("Leaf");
			body.mass = 2;
			var collider = body.gameObject.AddComponent<BoxCollider>();

			// The 90 degree turn makes the effector's right point up. The velocity change of 0.5
			// and the impulse of 1 on mass 2 each add 0.5 to the vertical speed.
			effector.SendMessage("OnTriggerStay", collider);
			Assert.Equal(0f, body.velocity.x, 4);
			Assert.Equal(0.5f + 0.5f, body.velocity.y, 4);
			effector.enabled = false;
			old.enabled = false;
			effector.SendMessage("OnTriggerStay", collider);
			Assert.Equal(1f, body.velocity.y, 4);
			Assert.Equal("", errors.ToString());
		}
	}
}
