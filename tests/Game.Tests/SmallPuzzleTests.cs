/*
 * Each test builds one small puzzle component inside a chapter scene, drives it, and checks what
 * it does. StartPuzzleChapter runs the setup callback, which builds the objects under the scene
 * root, and returns the step counter that the test reads after each action. Input arrives as taps,
 * touches, engine messages sent by hand, or direct field changes. EngineHost.RunFor and Frame let
 * the components update before the next assertion. The nested Machine and Wheelchair classes build
 * the rigs shared by the weighing machine tests and the wheelchair tests, and their constructors
 * run inside that callback.
 */
using selsavio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	// J35: one case a small puzzle, then the rules of the weighing machine and the wheelchair.
	public class SmallPuzzleTests : GameTestBase
	{
		/// <summary>
		/// Two bites on the same apple each wait for their own animation, so a tap after a bite
		/// counts only once that bite's wait has received BiteEnd.
		/// </summary>
		[Fact]
		public void J35_AppleBitesWaitForTheirAnimationThenATouchGoesOn()
		{
			Apple_Bite apple = null;
			var waits = new Apple_WaitForAnimation[2];
			TouchToContinueController touch = null;
			var steps = StartPuzzleChapter(5, root =>
			{
				// The screen button spans 100 by 100 units around the origin, so it also lies
				// under the apple's tap point (2, 2).
				var screen = Box<gkButton>("ScreenButton", root, Vector2.zero, new Vector2(100f, 100f));
				screen.gameObject.AddComponent<ScreenButton>();
				touch = Make<TouchToContinueController>("TouchToContinue", root);
				// The controller gets its help animator and its text from children made here, and
				// the test reads that text's colour later.
				touch.touchCanvasAnimator = Make<Animator>("Help", touch.transform);
				touch.textComponent = Make<Text>("Touch", touch.transform);
				apple = Box<Apple_Bite>("Apple", root, new Vector2(2f, 2f), Vector2.one);
				apple.button = apple.gameObject.AddComponent<gkButton>();
				apple.textComponent = Make<Text>("Text", root);
				apple.textComponent.color = Color.red;
				for (int i = 0; i < 2; ++i)
				{
					// OnStep places bite 0 on step 2 and bite 1 on step 3; stepBehaviourOrder
					// follows the loop index, 0 then 1.
					var bite = OnStep<StepBehaviour_Activation>(root, i + 2, "Bite" + i);
					bite.stepBehaviourOrder = i;
					waits[i] = bite.gameObject.AddComponent<Apple_WaitForAnimation>();
					waits[i].bite = apple;
				}
			});
			var at = new Vector2(2f, 2f);
			Tap(at);
			Assert.Equal(2, steps.Step);
			// A second tap before the first bite has sent BiteEnd leaves the chapter on step 2.
			Tap(at);
			Assert.Equal(2, steps.Step);
			// BiteEnd is the animation event the wait listens for; once the first bite reports it,
			// the next tap moves to step 3.
			waits[0].SendMessage("BiteEnd");
			Tap(at);
			Assert.Equal(3, steps.Step);
			waits[1].SendMessage("BiteEnd");
			// After the second bite ends, the touch prompt's text is expected to show red, the
			// colour given to the apple's text, and one more tap reaches step 4.
			Assert.Equal(Color.red, touch.textComponent.color);
			Tap(at);
			Assert.Equal(4, steps.Step);
		}

		/// <summary>
		/// A two-letter bottle must not fall before it is released, must drop straight down
		/// afterwards, and its landing on the ground trigger shows the splash and goes on to step
		/// 2.
		/// </summary>
		[Fact]
		public void J35_ReleasedBottleFallsAndItsDropGoesOn()
		{
			LetterCluster bottle = null;
			DropBottleTrigger ground = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				bottle = MakeWord(root, new Vector2(0f, 2f), 2);
				var move = bottle.gameObject.AddComponent<MoveLetterCluster>();
				// Set assigns the named field and returns its target, which is why the calls nest:
				// letGo gets step 1, then its cluster and its mover.
				var letGo = Set(bottle.gameObject.AddComponent<Bottle_LetGoOnRelease>(), "step", 1);
				Set(Set(letGo, "letterCluster", bottle), "moveLetterCluster", move);
				ground = Box<DropBottleTrigger>("Ground", root, new Vector2(0f, -4f), new Vector2(10f, 1f));
				// The ground collider is a trigger, so a landing arrives as OnTriggerEnter2D,
				// which the test sends by hand below.
				ground.GetComponent<Collider2D>().isTrigger = true;
				ground.dropFx = new GameObject("Splash");
				ground.dropFx.transform.SetParent(root, false);
				// This is one second of mono audio: 44100 samples at 44100 Hz, not streamed.
				ground.dropBottleSound.audioClip = AudioClip.Create("drop", 44100, 1, 44100, false);
				bottle.gameObject.SetActive(true);
			});
			// With no touch at all, 0.3 s passes and the splash is still off.
			EngineHost.RunFor(0.3f);
			Assert.False(ground.dropFx.activeSelf);
			var letter = bottle.LettersToAssemble[0].transform.position;
			Touch(TouchPhase.Began, letter);
			// Dragging the first letter by (1, 0.5) carries the whole cluster from (0, 2) to (1,
			// 2.5), as the Near check shows.
			Touch(TouchPhase.Moved, letter + new Vector3(1f, 0.5f, 0f));
			Touch(TouchPhase.Ended, letter + new Vector3(1f, 0.5f, 0f));
			Near(new Vector3(1f, 2.5f, 0f), bottle.transform.position);
			// After release, half a second of falling takes the bottle below its start height
			// while x stays at 1.
			EngineHost.RunFor(0.5f);
			Assert.True(bottle.transform.position.y < 2f);
			Assert.Equal(1f, bottle.transform.position.x, 3);

			// The second letter's collider enters the ground; the splash appears at the bottle's x
			// of 1 and the step becomes 2.
			ground.SendMessage("OnTriggerEnter2D", bottle.LettersToAssemble[1].GetComponent<Collider2D>());
			Assert.True(ground.dropFx.activeSelf);
			Assert.Equal(1f, ground.dropFx.transform.position.x, 3);
			Assert.Equal(2, steps.Step);
		}

		[Fact]
		public void J35_PickaxeDigsOnlyInTheWallUntilItsLastStepThenTheWallCrumbles()
		{
			Pickaxe_Dig pickaxe = null;
			Pickaxe_Dig_AnimationEvent swing = null;
			Rigidbody2D[] bricks = new Rigidbody2D[2];
			var steps = StartPuzzleChapter(3, root =>
			{
				var wall = Make<DiggingWall>("Wall", root);
				wall.wallCollider = wall.gameObject.AddComponent<PolygonCollider2D>();
				// With the wall scaled by two, the tip positions (0.5, 0) and (-0.5, 0.5) used
				// below land inside its collider and (3, 0) lands outside, as the step checks
				// show.
				wall.transform.localScale = new Vector3(2f, 2f, 1f);
				pickaxe = Make<Pickaxe_Dig>("Pickaxe", root);
				pickaxe.diggingWall = wall;
				pickaxe.pick = pickaxe.pickFxPosition = new GameObject("Tip").transform;
				pickaxe.pick.SetParent(pickaxe.transform, false);
				pickaxe.pick.localPosition = new Vector3(0.5f, 0f, 0f);
				pickaxe.fx = new GameObject("Dust");
				pickaxe.fx.transform.SetParent(root, false);
				pickaxe.shakeAnimator = pickaxe.gameObject.AddComponent<Animator>();
				// digStepEnd 3 is the last step that digging reaches; a dig made on step 3 leaves
				// the chapter there.
				pickaxe.digStepEnd = 3;
				swing = Make<Pickaxe_Dig_AnimationEvent>("Swing", pickaxe.transform);
				swing.dig = pickaxe;
				// The crumble rides on the step 3 activation and pushes bricks away from the
				// wall's position when it runs.
				var crumble = OnStep<StepBehaviour_Activation>(root, 3, "Crumble").gameObject.AddComponent<MineWallCrumbleExplosion>();
				crumble.explosionCenters.Add(wall.transform);
				crumble.bodyRoot = crumble.gameObject;
				for (int i = 0; i < 2; ++i)
				{
					bricks[i] = Make<Rigidbody2D>("Brick" + i, crumble.transform);
					// Zero gravity keeps each brick's velocity at zero until the crumble acts; the
					// bricks sit at x = -1 and x = 1, one on each side of the wall.
					bricks[i].gravityScale = 0f;
					bricks[i].position = new Vector2(i * 2f - 1f, 0f);
				}
				crumble.gameObject.SetActive(false);
			});
			// Dig is the swing clip's event; with the tip inside the wall it advances to step 2,
			// sets the Shake flag and spawns a copy of the dust at the tip's world position.
			swing.SendMessage("Dig");
			Assert.Equal(2, steps.Step);
			Assert.True(pickaxe.shakeAnimator.GetBool("Shake"));
			// Instantiate names copies with the (Clone) suffix, which is how the spawned dust is
			// found.
			Assert.Equal(new Vector3(0.5f, 0f, 0f), GameObject.Find("Dust(Clone)").transform.position);

			// With the tip out at (3, 0), the dig misses: the step does not change and the crumble
			// does not run.
			pickaxe.pick.localPosition = new Vector3(3f, 0f, 0f);
			swing.SendMessage("Dig");
			Assert.Equal(2, steps.Step);
			Assert.Equal(Vector2.zero, bricks[0].velocity);

			// Back inside, this dig reaches step 3 and activates the crumble, which pushes the
			// left brick left and the right brick right.
			pickaxe.pick.localPosition = new Vector3(-0.5f, 0.5f, 0f);
			swing.SendMessage("Dig");
			Assert.Equal(3, steps.Step);
			Assert.True(bricks[0].velocity.x < 0f && bricks[1].velocity.x > 0f);
			// A further dig stays on step 3.
			swing.SendMessage("Dig");
			Assert.Equal(3, steps.Step);
		}

		/// <summary>
		/// Parts at x = 1, 3 and 6 face a bulb at the origin with radius 2 and falloff 1; each
		/// part's alpha ranges from 1 - 0.8 = 0.2 when unlit to 1 when fully lit.
		/// </summary>
		[Fact]
		public void J35_BulbLightsThePartsWithinItsRadius()
		{
			BulbLight bulb = null;
			PartToLightWithBulb near = null, edge = null, far = null;
			StartPuzzleChapter(3, root =>
			{
				bulb = Make<BulbLight>("Bulb", root);
				bulb.lightRadius = 2f;
				bulb.lightFalloff = 1f;
				foreach (var x in new[] { 1f, 3f, 6f })
				{
					var part = Make<SpriteRenderer>("Part", root).gameObject.AddComponent<PartToLightWithBulb>();
					part.transform.position = new Vector3(x, 0f, 0f);
					part.bulbLight = bulb;
					part.radius = 0.5f;
					part.influencePercent = 0.8f;
					if (x == 1f) near = part; else if (x == 3f) edge = part; else far = part;
				}
			});
			System.Func<PartToLightWithBulb, float> alpha = p => p.GetComponent<SpriteRenderer>().color.a;
			Assert.Equal(1f, alpha(near), 4);
			// The part at distance 3 gets 0.6, halfway between those two values.
			Assert.Equal(0.6f, alpha(edge), 4);
			Assert.Equal(0.2f, alpha(far), 4);
			// With the bulb at x = 5, the far part sits at distance 1 and is fully lit, while the
			// near one at distance 4 goes unlit; one frame updates both.
			bulb.transform.position = new Vector3(5f, 0f, 0f);
			EngineHost.Frame();
			Assert.Equal(0.2f, alpha(near), 4);
			Assert.Equal(1f, alpha(far), 4);
			// Disabling a part restores its full alpha at once, with no frame in between.
			near.enabled = false;
			Assert.Equal(1f, alpha(near), 4);
		}

		[Fact]
		public void J35_UmbrellaHeldOverTheBodyLongEnoughGoesOn()
		{
			Umbrella_ProtectBody protect = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				protect = Make<Umbrella_ProtectBody>("Protect", root);
				protect.bodyAnimator = Make<Animator>("Body", root);
				protect.containee = Rectangle("Head", root, Vector2.zero, Vector2.one);
				protect.container = Rectangle("Shelter", root, new Vector2(5f, 0f), new Vector2(3f, 3f));
				protect.protectDurationOffset = 0.5f;
			});
			var body = protect.bodyAnimator;
			// The body clip starts paused, and its progress follows how long the shelter covers
			// the head.
			Assert.Equal(0f, body.speed);
			// Moving the 3 by 3 shelter onto the head covers it, and after 1 s the clip's
			// normalized time reaches 1.
			protect.container.transform.position = Vector3.zero;
			EngineHost.RunFor(1f);
			Assert.Equal(1f, body.GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
			// Left uncovered for 0.5 s, the normalized time drops back to 0.5 and the step stays
			// at 1.
			protect.container.transform.position = new Vector3(5f, 0f, 0f);
			EngineHost.RunFor(0.5f);
			Assert.Equal(0.5f, body.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
			Assert.Equal(1, steps.Step);
			// Covered again for 1.1 s, the chapter goes on to step 2 and the body clip plays at
			// normal speed.
			protect.container.transform.position = Vector3.zero;
			EngineHost.RunFor(1.1f);
			Assert.Equal(2, steps.Step);
			Assert.Equal(1f, body.speed);
		}

		// The machine's beam with its two pans (parts of the beam's body, each with linked sensors) and five weights.
		class Machine
		{
			/// <summary>
			/// left and right are the pans' own sensors; the weights are indexed 0 to 4 in the
			/// order of the masses below.
			/// </summary>
			public WeighningMachineEquilibrium beam;
			public ContactSensor left, right;
			public ContactSensor[] weights = new ContactSensor[5];

			public Machine(Transform root)
			{
				beam = Make<WeighningMachineEquilibrium>("Beam", root);
				beam.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
				// The hinge stops the beam at ±20°, which is the angle a fully tipped machine
				// reports.
				beam.gameObject.AddComponent<HingeJoint2D>().limits = new JointAngleLimits2D { min = -20f, max = 20f };
				beam.linkedContactSensor_Left = Pan("Left", beam.transform, -2f, out left);
				beam.linkedContactSensor_Right = Pan("Right", beam.transform, 2f, out right);
				// Weights 0 and 3 weigh 2 and the others weigh 1, so the balance checks below
				// compare sums such as 2 + 1 against 1 + 2.
				var masses = new[] { 2f, 1f, 1f, 2f, 1f };
				for (int i = 0; i < masses.Length; ++i)
				{
					weights[i] = Box<ContactSensor>("Weight" + i, root, new Vector2(i, 3f), new Vector2(0.5f, 0.5f));
					var w = weights[i].gameObject.AddComponent<Rigidbody2D>();
					w.mass = masses[i];
					// Kinematic weights do not fall onto the pans; contact comes only from Touch
					// messages.
					w.isKinematic = true;
				}
			}

			/// <summary>
			/// Each pan is a child box of the beam at x = -2 or x = 2, and the LinkedContactSensor
			/// added to it is what the beam reads.
			/// </summary>
			static LinkedContactSensor Pan(string name, Transform beam, float x, out ContactSensor sensor)
			{
				sensor = Box<ContactSensor>(name, beam, new Vector2(x, 0f), new Vector2(1f, 0.2f));
				return sensor.gameObject.AddComponent<LinkedContactSensor>();
			}

			// The engine tells both bodies when they start or stop touching.
			public static void Touch(ContactSensor a, ContactSensor b, bool touching = true)
			{
				var message = touching ? "OnCollisionEnter2D" : "OnCollisionExit2D";
				a.SendMessage(message, EngineHost.Collision(b.GetComponent<Collider2D>()));
				b.SendMessage(message, EngineHost.Collision(a.GetComponent<Collider2D>()));
			}

			/// <summary>
			/// DeltaAngle maps the body's rotation into -180 to 180, so a beam at 340° reads -20.
			/// </summary>
			public float Angle { get { return Mathf.DeltaAngle(0f, beam.GetComponent<Rigidbody2D>().rotation); } }
		}

		[Fact]
		public void J35_BalancedWeighingMachineGoesOn()
		{
			Machine machine = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				machine = new Machine(root);
				var check = Make<WeighningMachineCheckEquilibrium>("Check", root);
				check.equilibriumToCheck = machine.beam;
				check.validationDuration = 1f;
			});
			var w = machine.weights;
			// Mass 2 alone on the left pan tips the beam to +20° within a second.
			Machine.Touch(machine.left, w[0]);
			EngineHost.RunFor(1f);
			Assert.Equal(20f, machine.Angle, 0);
			// The left pan now holds 2 + 1 and the right holds 1 + 2, so the beam levels and
			// counts as in equilibrium.
			Machine.Touch(machine.left, w[1]);
			Machine.Touch(machine.right, w[2]);
			Machine.Touch(machine.right, w[3]);
			EngineHost.RunFor(0.5f);
			Assert.Equal(0f, machine.Angle, 0);
			Assert.True(machine.beam.Equilibrated);
			// The step is still 1 after 0.5 s; 0.6 s more, 1.1 s in all, passes the 1 s
			// validationDuration and takes it to 2.
			Assert.Equal(1, steps.Step);
			EngineHost.RunFor(0.6f);
			Assert.Equal(2, steps.Step);
		}

		// Equal weights balance only with two weights a pan, none on both; a weight resting on another counts for its pan.
		[Fact]
		public void WeighingMachineBalancesTwoSeparateWeightsAPan()
		{
			Machine machine = null;
			StartPuzzleChapter(3, root => machine = new Machine(root));
			var w = machine.weights;
			// One weight of mass 1 on each pan levels the beam at 0°, but this does not count as
			// equilibrium.
			Machine.Touch(machine.left, w[1]);
			Machine.Touch(machine.right, w[2]);
			EngineHost.RunFor(0.5f);
			Assert.Equal(0f, machine.Angle, 0);
			Assert.False(machine.beam.Equilibrated);

			// Weight 3, of mass 2, joins the right pan, giving 1 against 3, so the beam tips to
			// -20°.
			Machine.Touch(machine.right, w[3]);
			EngineHost.RunFor(1f);
			Assert.Equal(-20f, machine.Angle, 0);

			// Weight 0 resting on weight 1 adds its 2 to the left pan, making 3 against 3 with two
			// weights on each side.
			Machine.Touch(w[1], w[0]);
			EngineHost.Frame();
			Assert.True(machine.beam.Equilibrated);

			Machine.Touch(w[1], w[0], false);
			Machine.Touch(machine.right, w[3], false);
			// Weight 4 touches both pans, so each linked sensor has two contacts, yet the machine
			// stays out of equilibrium.
			Machine.Touch(machine.left, w[4]);
			Machine.Touch(machine.right, w[4]);
			EngineHost.Frame();
			Assert.Equal(2, machine.beam.linkedContactSensor_Left.Contacts.Count);
			Assert.Equal(2, machine.beam.linkedContactSensor_Right.Contacts.Count);
			Assert.False(machine.beam.Equilibrated);
		}

		// Two parts sized by tools; a tool that meets no part misses.
		class Wheelchair
		{
			public WheelchairPart wheel, seat;
			public WheelchairTool grow, shrink;

			public Wheelchair(Transform root)
			{
				var puzzle = Make<WheelChairPuzzleController>("Puzzle", root);
				// The puzzle completes only once both parts have stayed at their fitting index for
				// 0.5 s.
				puzzle.correctPositionDurationBeforeComplete = 0.5f;
				var parts = Make<WheelchairPartManager>("Parts", root);
				// The wheel resizes by scaling its own transform; the seat resizes by moving a
				// Cushion child.
				wheel = Part("Wheel", root, -2f, 1);
				var scale = wheel.gameObject.AddComponent<WheelChairPartSizeController_Scale>();
				scale.transformToScale = wheel.transform;
				wheel.sizeController = scale;
				seat = Part("Seat", root, 2f, 4);
				var position = seat.gameObject.AddComponent<WheelChairPartSizeController_Position>();
				position.transformsToMove.Add(new GameObject("Cushion").transform);
				position.transformsToMove[0].SetParent(seat.transform, false);
				seat.sizeController = position;
				parts.parts.Add(wheel);
				parts.parts.Add(seat);
				grow = Tool("Grow", root, 1);
				shrink = Tool("Shrink", root, -1);
			}

			static WheelchairPart Part(string name, Transform root, float x, int sizeIndex)
			{
				var part = Box<WheelchairPart>(name, root, new Vector2(x, 0f), Vector2.one);
				part.pickingCollider = part.GetComponent<Collider2D>();
				part.gameObject.AddComponent<Animator>();
				// Parts start inactive; Activate sets each size index first and only then enables
				// them.
				part.gameObject.SetActive(false);
				return part;
			}

			static WheelchairTool Tool(string name, Transform root, int increment)
			{
				var tool = Make<WheelchairTool>(name, root);
				tool.useToolPosition = tool.transform;
				tool.indexIncrement = increment;
				tool.sound = SoundAsset("hit");
				tool.missedSound = SoundAsset("miss");
				return tool;
			}

			public void Activate(int sizeIndex, int seatIndex)
			{
				// sizeIndex is written as a float on the base controller type, through the generic
				// Set.
				Set<WheelChairPartSizeControllerBase>(wheel.sizeController, "sizeIndex", (float)sizeIndex);
				Set<WheelChairPartSizeControllerBase>(seat.sizeController, "sizeIndex", (float)seatIndex);
				wheel.gameObject.SetActive(true);
				seat.gameObject.SetActive(true);
			}

			// The tool's clip calls OnToolUse where the tool stands.
			public static void Use(WheelchairTool tool, WheelchairPart at)
			{
				// With no part given, the tool stands at (0, 5), away from both parts, so its use
				// misses.
				tool.transform.position = at != null ? at.transform.position : new Vector3(0f, 5f, 0f);
				tool.SendMessage("OnToolUse");
				EngineHost.Frame();
			}
		}

		[Fact]
		public void J35_WheelchairToolSizesThePartsUntilAllFit()
		{
			Wheelchair chair = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				chair = new Wheelchair(root);
				// The wheel starts at index 1 and the seat at index 4.
				chair.Activate(1, 4);
			});
			var cushion = ((WheelChairPartSizeController_Position)chair.seat.sizeController).transformsToMove[0];
			// Index 1 gives the wheel a scale of 0.75 and index 4 puts the cushion at x 1.5;
			// across these tests the wheel's scale fits 0.5 + 0.25 × index.
			Assert.Equal(Vector3.one * 0.75f, chair.wheel.transform.localScale);
			Assert.Equal(1.5f, cushion.localPosition.x);

			// Grow takes the wheel to index 2, giving scale 1, and sets the Increase flag.
			Wheelchair.Use(chair.grow, chair.wheel);
			Assert.Equal(Vector3.one, chair.wheel.transform.localScale);
			Assert.True(chair.wheel.GetComponent<Animator>().GetBool("Increase"));
			// The missed shrink changes nothing; two shrinks on the seat take it from 4 to 2, with
			// the cushion at x 1.
			Wheelchair.Use(chair.shrink, null);
			Wheelchair.Use(chair.shrink, chair.seat);
			Wheelchair.Use(chair.shrink, chair.seat);
			Assert.Equal(1f, cushion.localPosition.x);
			// Both parts now fit, and the step reaches 2 only after 0.6 s, past the 0.5 s hold.
			Assert.Equal(1, steps.Step);
			EngineHost.RunFor(0.6f);
			Assert.Equal(2, steps.Step);
			// After completion, a further shrink leaves the seat where it is.
			Wheelchair.Use(chair.shrink, chair.seat);
			Assert.Equal(1f, cushion.localPosition.x);
		}

		// A part fits only at its success index; the index stops at both ends; the puzzle needs the fit held unbroken.
		[Fact]
		public void WheelchairPartFitsOnlyAtItsSuccessIndexHeldLongEnough()
		{
			Wheelchair chair = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				chair = new Wheelchair(root);
				// The wheel starts at index 3 and the seat already sits at 2.
				chair.Activate(3, 2);
			});
			var wheel = chair.wheel.sizeController;
			var animator = chair.wheel.GetComponent<Animator>();
			Assert.False(wheel.InCorrectPosition);
			// Two grows from 3 stop at 4, the top index: CantIncreaseMore is set and the scale
			// stays at 1.5.
			Wheelchair.Use(chair.grow, chair.wheel);
			Wheelchair.Use(chair.grow, chair.wheel);
			Assert.True(animator.GetBool("CantIncreaseMore"));
			Assert.Equal(Vector3.one * 1.5f, chair.wheel.transform.localScale);
			// Two shrinks bring the wheel down to 2, its fitting index.
			Wheelchair.Use(chair.shrink, chair.wheel);
			Wheelchair.Use(chair.shrink, chair.wheel);
			Assert.True(wheel.InCorrectPosition);
			// 0.3 s into the hold, one shrink breaks the fit and growing back restarts the hold,
			// so 0.3 s later the step is still 1 and 0.6 s after the refit it is 2.
			EngineHost.RunFor(0.3f);
			Wheelchair.Use(chair.shrink, chair.wheel);
			Assert.False(wheel.InCorrectPosition);
			Wheelchair.Use(chair.grow, chair.wheel);
			EngineHost.RunFor(0.3f);
			Assert.Equal(1, steps.Step);
			EngineHost.RunFor(0.3f);
			Assert.Equal(2, steps.Step);

			// Called directly, IncrementIndex still moves the wheel after completion: 2, 1, 0,
			// then held at 0 with CantDecreaseMore, and a scale of 0.5 after one frame.
			for (int i = 0; i < 3; ++i)
				wheel.IncrementIndex(-1);
			Assert.True(animator.GetBool("CantDecreaseMore"));
			EngineHost.Frame();
			Assert.Equal(Vector3.one * 0.5f, chair.wheel.transform.localScale);
		}

		[Fact]
		public void J35_PartsShrinkIntoTheVoid()
		{
			ToTheVoid_VoidZone zone = null;
			ToTheVoidPart[] parts = new ToTheVoidPart[3];
			StartPuzzleChapter(3, root =>
			{
				zone = Make<ToTheVoid_VoidZone>("Zone", root);
				// With the zone at the origin and scaleRadius 5, parts at x = 3, 7.5 and 12 get
				// scales of 0, 0.5 and 1.
				zone.scaleRadius = 5f;
				zone.fadeOut = Make<SpriteRenderer>("FadeOut", root);
				Make<ToTheVoidPartManager>("Void", root).voidZone = zone;
				var x = new[] { 3f, 7.5f, 12f };
				for (int i = 0; i < 3; ++i)
				{
					parts[i] = Make<ToTheVoidPart>("Part" + i, root);
					parts[i].transform.position = new Vector3(x[i], 0f, 0f);
					Make<SpriteRenderer>("Sprite", parts[i].transform);
				}
			});
			Assert.Equal(Vector3.zero, parts[0].transform.localScale);
			Assert.Equal(Vector3.one * 0.5f, parts[1].transform.localScale);
			Assert.Equal(Vector3.one, parts[2].transform.localScale);
			Assert.Equal(1f, parts[2].sprite.color.a);
			Assert.False(zone.fadeOut.gameObject.activeSelf);

			// A zone scale of 0.5 halves the farthest part's scale, and a zone alpha of 0.25 shows
			// the fade-out at alpha 1 - 0.25 = 0.75 after one frame.
			zone.scale = 0.5f;
			zone.alpha = 0.25f;
			EngineHost.Frame();
			Assert.Equal(Vector3.one * 0.5f, parts[2].transform.localScale);
			Assert.True(zone.fadeOut.gameObject.activeSelf);
			Assert.Equal(0.75f, zone.fadeOut.color.a);
		}

		[Fact]
		public void J35_IgnitionKeyHeldAndReleased()
		{
			IgnitionController key = null;
			StartPuzzleChapter(3, root =>
			{
				var button = Box<gkButton>("Key", root, Vector2.zero, Vector2.one);
				key = button.gameObject.AddComponent<IgnitionController>();
				key.keyStarterAnimator = Make<Animator>("KeyStarter", root);
				key.carAnimator = Make<Animator>("Car", root);
			});
			// Pressing the key sets Hold and Ignition; Release is set only when the touch ends.
			Touch(TouchPhase.Began, Vector3.zero);
			Assert.True(key.keyStarterAnimator.GetBool("Hold"));
			Assert.True(key.carAnimator.GetBool("Ignition"));
			Assert.False(key.keyStarterAnimator.GetBool("Release"));
			Touch(TouchPhase.Ended, Vector3.zero);
			Assert.True(key.keyStarterAnimator.GetBool("Release"));
		}

		[Fact]
		public void J35_PliersCloseWithTheirPercent()
		{
			PliersCloseController pliers = null;
			StartPuzzleChapter(3, root =>
			{
				pliers = Make<PliersCloseController>("Pliers", root);
				pliers.closeRotationMin = 10f;
				pliers.closeRotationsMax = 40f;
				for (int i = 0; i < 2; ++i)
					pliers.closeRotationTransforms.Add(Make<SpriteRenderer>("Jaw" + i, pliers.transform).transform);
			});
			// Halfway between 10° and 40° gives 25° on every jaw.
			pliers.closePercent = 0.5f;
			EngineHost.Frame();
			foreach (var jaw in pliers.closeRotationTransforms)
				Assert.Equal(25f, jaw.localEulerAngles.z, 3);
		}

		[Fact]
		public void J35_ChairFollowsItsMasterPoints()
		{
			ChairConstraintController chair = null;
			Transform back = null, front = null;
			StartPuzzleChapter(3, root =>
			{
				chair = Make<ChairConstraintController>("Constraint", root);
				chair.controlledTransform_Position = new GameObject("Chair").transform;
				chair.controlledTransform_Scale = new GameObject("Frame").transform;
				chair.controlledTransform_Scale.SetParent(chair.controlledTransform_Position, false);
				// The slave points sit 2 apart along local x under the scaled frame, while the
				// masters are 4 apart along world y, so matching them takes a quarter turn and
				// double the separation.
				chair.targetBack_Slave = back = new GameObject("Back").transform;
				chair.targetFront_Slave = front = new GameObject("Front").transform;
				back.SetParent(chair.controlledTransform_Scale, false);
				front.SetParent(chair.controlledTransform_Scale, false);
				back.localPosition = new Vector3(-1f, 0f, 0f);
				front.localPosition = new Vector3(1f, 0f, 0f);
				chair.targetBack_Master = new GameObject("BackMaster").transform;
				chair.targetFront_Master = new GameObject("FrontMaster").transform;
				chair.targetBack_Master.position = new Vector3(2f, 1f, 0f);
				chair.targetFront_Master.position = new Vector3(2f, 5f, 0f);
			});
			// Three frames bring both slave points onto their masters.
			EngineHost.Frames(3);
			Near(new Vector3(2f, 1f, 0f), back.position);
			Near(new Vector3(2f, 5f, 0f), front.position);
		}

		[Fact]
		public void J35_GasMaskSmokeSizeFollowsItsPercent()
		{
			GazMaskSmokeParticleController smoke = null;
			StartPuzzleChapter(3, root =>
			{
				smoke = Make<ParticleSystem>("Smoke", root).gameObject.AddComponent<GazMaskSmokeParticleController>();
				smoke.sizeMax = 4f;
			});
			// A quarter of sizeMax 4 gives a start size of 1.
			smoke.sizePercent = 0.25f;
			EngineHost.Frame();
			Assert.Equal(1f, smoke.GetComponent<ParticleSystem>().startSize);
		}

		[Fact]
		public void J35_QuickTapSendsTheTriggerToTheAnimators()
		{
			OnTouchSendTriggerToAnimation door = null;
			StartPuzzleChapter(3, root =>
			{
				door = Box<OnTouchSendTriggerToAnimation>("Door", root, Vector2.zero, Vector2.one);
				door.triggerToSend = "Open";
				door.animatorsToSendTriggerOnClick.Add(Make<Animator>("Left", root));
				door.animatorsToSendTriggerOnClick.Add(Make<Animator>("Right", root));
			});
			// A press held for 0.5 s before it ends is not a tap and sends no trigger; the Tap
			// afterwards sets Open on both animators.
			Touch(TouchPhase.Began, Vector3.zero);
			Touch(TouchPhase.Stationary, Vector3.zero);
			EngineHost.RunFor(0.5f);
			Touch(TouchPhase.Ended, Vector3.zero);
			Assert.False(door.animatorsToSendTriggerOnClick[0].GetBool("Open"));
			Tap(Vector3.zero);
			foreach (var animator in door.animatorsToSendTriggerOnClick)
				Assert.True(animator.GetBool("Open"));
		}

		[Fact]
		public void J35_TapOnChangeSceneLoadsItsScene()
		{
			StartPuzzleChapter(3, root => Box<OnTouchChangeScene>("Sign", root, Vector2.zero, Vector2.one).levelToLoad = "[06]MainMenu");
			var scene = SceneManager.GetActiveScene().name;
			// The same held press leaves the active scene unchanged after three frames, while a
			// tap loads the scene named by levelToLoad.
			Touch(TouchPhase.Began, Vector3.zero);
			Touch(TouchPhase.Stationary, Vector3.zero);
			EngineHost.RunFor(0.5f);
			Touch(TouchPhase.Ended, Vector3.zero);
			EngineHost.Frames(3);
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			Tap(Vector3.zero);
			EngineHost.Frames(3);
			Assert.Equal("[06]MainMenu", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void J35_OnEnableMovesFromItsTarget()
		{
			OnEnable_MoveFrom card = null;
			StartPuzzleChapter(3, root =>
			{
				card = Make<OnEnable_MoveFrom>("Card", root);
				// The card's home is local (3, 0); the target gives the pose it starts from when
				// enabled: (-1, 2), turned 90° and at half scale.
				card.transform.localPosition = new Vector3(3f, 0f, 0f);
				card.target = new GameObject("Deck").transform;
				card.target.SetParent(root, false);
				card.target.localPosition = new Vector3(-1f, 2f, 0f);
				card.target.localEulerAngles = new Vector3(0f, 0f, 90f);
				card.target.localScale = Vector3.one * 0.5f;
				card.movement.duration = 0.5f;
				card.movement.easeType = gkInterpolate.EaseType.Linear;
				// The card stays inactive until the test enables it, so OnEnable runs after setup.
				card.gameObject.SetActive(false);
			});
			card.gameObject.SetActive(true);
			// Enabling snaps the card to the target's position and scale.
			Near(new Vector3(-1f, 2f, 0f), card.transform.position);
			Near(Vector3.one * 0.5f, card.transform.localScale);
			EngineHost.RunFor(0.25f);
			// The move is linear over 0.5 s, so at 0.25 s the card is partway, with x between 0
			// and 2.
			Assert.InRange(card.transform.position.x, 0f, 2f);
			EngineHost.RunFor(0.4f);
			// At 0.65 s the card is home, at scale 1 and with no turn.
			Near(new Vector3(3f, 0f, 0f), card.transform.localPosition);
			Near(Vector3.one, card.transform.localScale);
			Assert.Equal(0f, Mathf.DeltaAngle(0f, card.transform.localEulerAngles.z), 3);

			// From a target where it stands, its speed clamped, it still turns and grows back.
			card.gameObject.SetActive(false);
			card.target.localPosition = new Vector3(3f, 0f, 0f);
			card.movement.clampVelocity = true;
			card.gameObject.SetActive(true);
			EngineHost.RunFor(0.6f);
			Near(Vector3.one, card.transform.localScale);
			Assert.Equal(0f, Mathf.DeltaAngle(0f, card.transform.localEulerAngles.z), 3);
		}

		[Fact]
		public void J35_SelectorShowsTheNextChildOnEachReenable()
		{
			ActivationSelector faces = null;
			StartPuzzleChapter(3, root =>
			{
				faces = Make<ActivationSelector>("Faces", root);
				// selectedIndex starts at 2 of three children.
				Set(faces, "selectedIndex", 2);
				for (int i = 0; i < 3; ++i)
					Make<SpriteRenderer>("Face" + i, faces.transform);
				faces.gameObject.AddComponent<IncrementSelectorIndexOnEnable>();
			});
			// Enabling during setup already stepped the index from 2 to 0, wrapping past the last
			// child; the two re-enables below then give 1 and then 2.
			Assert.Equal(0, faces.SelectedIndex);
			Assert.True(faces.transform.GetChild(0).gameObject.activeSelf);
			faces.gameObject.SetActive(false);
			faces.gameObject.SetActive(true);
			faces.gameObject.SetActive(false);
			faces.gameObject.SetActive(true);
			Assert.Equal(2, faces.SelectedIndex);
			Assert.True(faces.transform.GetChild(2).gameObject.activeSelf);
			Assert.False(faces.transform.GetChild(0).gameObject.activeSelf);
		}
	}
}
