using selsavio;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class GyroscopeTests : GameTestBase
	{
		// Device attitudes (device space): lying flat screen up, and stood up on its bottom edge (turned 90 degrees about its x axis).
		static readonly Quaternion Flat = Quaternion.identity;
		static readonly Quaternion Upright = Quaternion.Euler(90f, 0f, 0f);

		[Fact]
		public void J41_ObjectsFollowDeviceAttitudeAndAcceleration()
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			var oriented = Make<gkGyroscope_OrientObject>("Camera");
			var tip = oriented.gameObject.AddComponent<gkGyroscope_Tip>();
			var facing = Make<gkGyroscope_OrientObjectWithFacingTarget>("Facing");
			var moved = Make<gkGyroscope_MoveWithUserAcceleration>("Moved");
			var accelerometer = Make<gkAccelerometerDebug>("Accelerometer");

			// Flat, the view looks down, and in landscape the screen's top points along world x.
			EngineHost.SetGyro(Flat, new Vector3(0f, 0f, -1f), new Vector3(0.1f, 0f, 0.2f));
			EngineHost.SetAcceleration(new Vector3(0f, 0f, -1f));
			EngineHost.Frame();
			Near(new Vector3(0f, -1f, 0f), oriented.transform.forward);
			Near(Vector3.right, oriented.transform.up);
			Near(Vector3.right, tip.Tip);
			Near(new Vector3(-0.1f, 0f, 0.2f), moved.transform.position);
			Assert.Equal(new Vector3(0f, 0f, -1f), accelerometer.acceleration);

			// The facing target turns the view about the vertical until the screen's top faces world z.
			EngineHost.SetGyro(Flat, new Vector3(0f, 0f, -1f), Vector3.zero);
			EngineHost.RunFor(3f);
			Near(new Vector3(0f, -1f, 0f), facing.transform.forward);
			Near(Vector3.forward, facing.transform.up, 0.01f);

			// Stood up, the view looks ahead.
			EngineHost.SetGyro(Upright, new Vector3(0f, -1f, 0f), Vector3.zero);
			EngineHost.Frame();
			Near(Vector3.forward, oriented.transform.forward);
			Near(Vector3.right, oriented.transform.up);

			// Stood up in portrait, its top at the world's up, a tilt still turns it vertically; turning about the vertical is not told.
			Screen.orientation = ScreenOrientation.Portrait;
			var rate = gkGyroscopeUtility.GetWorldPolarRotationRate(new Vector3(20f, 0f, 0f), Upright, 0.1f);
			Assert.Equal(0f, rate.y);
			Assert.InRange(Mathf.Abs(rate.x), 10f, 30f);
		}

		[Fact]
		public void AttitudeFollowsScreenOrientationAndAccelerometerGravity()
		{
			var oriented = Make<gkGyroscope_OrientObject>("Camera");
			EngineHost.SetGyro(Flat, new Vector3(0f, -1f, 0f), Vector3.zero);

			Screen.orientation = ScreenOrientation.Portrait;
			EngineHost.Frame();
			Near(Vector3.forward, oriented.transform.up);
			Screen.orientation = ScreenOrientation.LandscapeRight;
			EngineHost.Frame();
			Near(new Vector3(-1f, 0f, 0f), oriented.transform.up);
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			EngineHost.Frame();
			Near(new Vector3(0f, 0f, -1f), oriented.transform.up);

			// From the accelerometer, gravity along the device's -y is a device stood up; the facing constraint is off.
			Screen.orientation = ScreenOrientation.Portrait;
			var facing = Make<gkGyroscope_OrientObjectWithFacingTarget>("Facing");
			facing.useAccelerometer = true;
			facing.constraintFacingDirection = false;
			EngineHost.Frame();
			Near(Vector3.forward, facing.transform.forward);
			Near(Vector3.up, facing.transform.up);
		}
	}
}
