using selsavio;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class ClockTests : GameTestBase
	{
		AlarmClockTime time;
		AlarmClockHand hourHand;

		static Vector3 OnCircle(float degrees)
		{
			float r = degrees * Mathf.Deg2Rad;
			return new Vector3(Mathf.Cos(r), Mathf.Sin(r), 0f);
		}

		// A hand (inactive until its fields are set) whose touch zone covers the dial around its pivot at the origin.
		static T MakeHand<T>(Transform parent) where T : Component
		{
			var go = new GameObject("Hand");
			go.SetActive(false);
			go.transform.SetParent(parent, false);
			go.AddComponent<BoxCollider2D>().size = new Vector2(2.2f, 2.2f);
			go.AddComponent<gkTouchButtonController>().controlledButton = go.AddComponent<gkButton>();
			return go.AddComponent<T>();
		}

		StepController StartAlarmClock()
		{
			MakeMainCamera();
			return StartChapter(3, root =>
			{
				Make<LetterClusterManager>("Letters", root);
				var cluster = Make<LetterCluster>("Clock letters", root);
				cluster.stepAtWhichToAssemble = 0;
				cluster.nextStepAtAssembleEnd = false;
				var clock = new GameObject("Clock");
				clock.transform.SetParent(root, false);
				time = clock.AddComponent<AlarmClockTime>();
				var puzzle = clock.AddComponent<AlarmClockPuzzleController>();
				puzzle.time = time;
				puzzle.clockLetterCluster = cluster;
				hourHand = MakeHand<AlarmClockHand>(clock.transform);
				hourHand.touchButtonController = hourHand.GetComponent<gkTouchButtonController>();
				hourHand.rotationPivot = hourHand.transform;
				hourHand.clockTime = time;
				hourHand.elapsedClockTimeInATurn = 12f;
				puzzle.alarmClockHands = new[] { hourHand };
				hourHand.gameObject.SetActive(true);
			});
		}

		[Fact]
		public void J27_TurningTheAlarmClockToTheSolutionPassesTheStep()
		{
			var steps = StartAlarmClock();
			Assert.Equal(1, steps.Step);
			// 1.25 o'clock: the hour hand stands 37.5 degrees clockwise from noon.
			Assert.Equal(90f - 37.5f, Angle2DUtility.Angle(hourHand.transform.up), 3);

			// The finger takes the tip and turns it back 45 degrees, to a quarter to twelve.
			Touch(TouchPhase.Began, OnCircle(52.5f));
			for (float a = 52.5f; a <= 97.5f; a += 7.5f)
				Touch(TouchPhase.Moved, OnCircle(a));
			Assert.Equal(-0.25f, time.Time, 3);
			Assert.Equal(97.5f, Angle2DUtility.Angle(hourHand.transform.up), 3);

			EngineHost.RunFor(0.5f);
			Assert.Equal(1, steps.Step);
			Touch(TouchPhase.Ended, OnCircle(97.5f));
			EngineHost.RunFor(1.1f);
			Assert.Equal(2, steps.Step);
		}

		[Fact]
		public void AlarmClockNeedsTheSolutionHeldWithinToleranceAndNoHandPressed()
		{
			var steps = StartAlarmClock();
			time.Time = 11.75f + 0.2f;
			EngineHost.RunFor(1.5f);
			Assert.Equal(1, steps.Step);

			// Within tolerance, but a hand taken before the second is over starts the count again on release.
			time.Time = 11.75f - 0.1f;
			EngineHost.RunFor(0.8f);
			Touch(TouchPhase.Began, OnCircle(Angle2DUtility.Angle(hourHand.transform.up)));
			EngineHost.RunFor(1f);
			Touch(TouchPhase.Ended, OnCircle(Angle2DUtility.Angle(hourHand.transform.up)));
			EngineHost.RunFor(0.8f);
			Assert.Equal(1, steps.Step);
			EngineHost.RunFor(0.3f);
			Assert.Equal(2, steps.Step);
		}

		[Fact]
		public void ClockHandStopsAtItsLimitsStretchesPastThemAndSpringsBackWithTheTree()
		{
			MakeMainCamera();
			var clock = new GameObject("Clock");
			var clockTime = clock.AddComponent<ClockTime>();
			var tree = Make<Animator>("Tree");
			var treeAnim = clock.AddComponent<TreeAnim>();
			treeAnim.clockTime = clockTime;
			treeAnim.animator = tree;
			var hand = MakeHand<ClockHand>(clock.transform);
			hand.touchButtonController = hand.GetComponent<gkTouchButtonController>();
			hand.rotationPivot = hand.transform;
			hand.clockTime = clockTime;
			hand.elapsedClockTimeInATurn = 12f;
			hand.gameObject.SetActive(true);
			EngineHost.Frame();
			Assert.Equal(90f - 37.5f, Angle2DUtility.Angle(hand.transform.up), 3);

			// Turned clockwise 45 degrees past six o'clock (its maximum): the time stops at 6, the hand goes a part of the way.
			Touch(TouchPhase.Began, OnCircle(52.5f));
			for (float a = 52.5f; a >= -135f; a -= 7.5f)
				Touch(TouchPhase.Moved, OnCircle(a));
			Assert.Equal(6f, clockTime.Time);
			Assert.InRange(Angle2DUtility.Angle(hand.transform.up), -135f + 1f, -90f - 1f);
			Assert.True(tree.GetCurrentAnimatorStateInfo(0).IsName("Grow"));
			Assert.Equal(1f, tree.GetCurrentAnimatorStateInfo(0).normalizedTime);

			// Released, it springs back to six o'clock.
			Touch(TouchPhase.Ended, OnCircle(-135f));
			EngineHost.RunFor(1.5f);
			Assert.Equal(-90f, Angle2DUtility.Angle(hand.transform.up), 1);

			// Below its minimum the time stops at 0.
			clockTime.Time = -3f;
			EngineHost.Frame();
			Assert.Equal(0f, clockTime.Time);
			Assert.Equal(0f, tree.GetCurrentAnimatorStateInfo(0).normalizedTime);
			Assert.Equal(90f, Angle2DUtility.Angle(hand.transform.up), 3);
		}
	}
}
