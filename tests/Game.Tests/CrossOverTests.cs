/*
 * Drives the crossbreeding puzzle of chapter 6 through screen touches. Holding the can's letter
 * pours water on a plant, and the grown plant's apple is dragged over the second plant and
 * released as a seed. The seed's growth power passes to the second plant, whose watering shows
 * success or failure. Build and BuildCan fill the shared fields the tests read, so they run inside
 * Boot's chapter start. One test runs the single-plant parts, another follows a failure through
 * the restart back to step 2, and each expects no logged error.
 */
using System;
using Player;
using selsavio;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	// J30: crossbreeding plants, in a chapter scene started by SceneController.
	public class CrossOverTests : LoggedErrorsTestBase
	{
		/// <summary>
		/// References to one plant's parts, as MakePlant wires them.
		/// </summary>
		class Plant
		{
			public CrossOver_PlantGrowth growth;
			public CrossOver_PlantGround ground;
			public CrossOver_Apple apple;
			public CrossOver_SeedCollider seed;
			public gkButton handle;
			public ActivationSelector look;
		}

		CrossOver_PuzzleController puzzle;
		CrossOver_PourOnClick pour;
		Letter letter;
		ActivationSelector result;
		Plant plant1, plant2;
		StepBehaviour_Text failureText;
		StepBehaviour_Fade ambiance;
		Animator can;
		LetterCluster cluster;

		/// <summary>
		/// Projects through the main camera, so it needs Boot's camera in place.
		/// </summary>
		static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

		static void Touch(Vector2 screen, TouchPhase phase)
		{
			// The given phase lasts one frame. Afterwards a Stationary copy stays set so the
			// finger counts as held, except after Ended, when no touch is left.
			EngineHost.SetTouches(new Touch { fingerId = 1, position = screen, phase = phase });
			EngineHost.Frame();
			EngineHost.SetTouches(phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { fingerId = 1, position = screen, phase = TouchPhase.Stationary } });
		}

		// Particles from the can hit the ground once a frame, for the given time.
		static void Water(Component ground, float seconds)
		{
			var particles = new GameObject("Water");
			// One collision message per frame step of 1/60 s, so three seconds give roughly 180.
			for (float t = 0; t < seconds; t += 1f / 60f)
			{
				ground.SendMessage("OnParticleCollision", particles);
				EngineHost.Frame();
			}
		}

		/// <summary>
		/// This variant takes a world position and adds a BoxCollider2D of its default size.
		/// </summary>
		static T Box<T>(string name, Transform parent, Vector3 position) where T : Component
		{
			var c = Make<T>(name, parent);
			c.transform.position = position;
			c.gameObject.AddComponent<BoxCollider2D>();
			return c;
		}

		static Plant MakePlant(string name, Transform parent, float x, bool startCanGrow, float appleGrowthPower)
		{
			var p = new Plant();
			p.growth = Make<CrossOver_PlantGrowth>(name, parent);
			// x sets where the plant stands; its dirt and seed receiver sit 2 below it and its
			// ground 3 below.
			p.growth.transform.position = new Vector3(x, 0, 0);
			p.growth.animator = p.growth.gameObject.AddComponent<Animator>();
			p.growth.startCanGrow = startCanGrow;
			p.growth.plantSizeTransform = new GameObject("Size").transform;
			p.growth.plantSizeTransform.SetParent(p.growth.transform, false);
			p.growth.lightTarget = p.growth.plantSizeTransform;
			p.growth.plantDirtCollider = Box<BoxCollider2D>("Dirt", p.growth.transform, new Vector3(x, -2, 0));
			var receiver = Box<CrossOver_SeedReceiver>("Receiver", p.growth.transform, new Vector3(x, -2, 0));
			receiver.plantGrowth = p.growth;
			// The receiver's own collider is the trigger the tests message when a seed falls in.
			p.growth.seedReceiverCollider = receiver.GetComponent<Collider2D>();
			p.ground = Box<CrossOver_PlantGround>("Ground", p.growth.transform, new Vector3(x, -3, 0));
			p.growth.plantGround = p.ground;

			// An apple hanging on the plant: a kinematic body pulled by a joint while its handle is dragged.
			p.apple = Make<CrossOver_Apple>("Apple", p.growth.transform);
			p.apple.plantGrowth = p.growth;
			// The apple's growth power is what its seed hands on: the first test expects 1.5 to
			// reach the second plant.
			p.apple.localGrowthPower = appleGrowthPower;
			var pull = Make<gkDragging_Pull_gkJoint>("Pull", p.apple.transform);
			pull.transform.position = new Vector3(x, 1, 0);
			var body = pull.gameObject.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			pull.gameObject.AddComponent<BoxCollider2D>();
			// The pulled body also carries the seed collider, so the apple and its seed are one
			// moving object.
			p.seed = pull.gameObject.AddComponent<CrossOver_SeedCollider>();
			p.seed.body = body;
			p.seed.apple = p.apple;
			p.handle = Box<gkButton>("Handle", pull.transform, pull.transform.position);
			var follow = p.handle.gameObject.AddComponent<gkTouchButtonController>();
			follow.controlledButton = p.handle;
			var drag = p.handle.gameObject.AddComponent<gkDraggingHandle>();
			drag.button = p.handle;
			drag.touchButtonController = follow;
			pull.draggingHandle = drag;
			pull.rigidBodyToDrag = body;
			pull.forceNotKinematic = true;
			pull.pullJoint = Make<gkJoint>("Joint", p.apple.transform);
			pull.pullJoint.connectedBody = body;
			p.apple.draggingPull = pull;
			// Child 0 is the apple look and child 1 the seed look; the tests check child 1 after
			// release.
			p.look = Make<ActivationSelector>("Look", pull.transform);
			Child("AppleLook", p.look.transform);
			Child("SeedLook", p.look.transform);
			var state = p.apple.gameObject.AddComponent<CrossOver_Apple_State>();
			state.selector = p.look;
			var stateController = p.apple.gameObject.AddComponent<CrossOver_Apple_StateController>();
			stateController.state = state;
			stateController.apple = p.apple;
			return p;
		}

		void BuildCan(Transform root)
		{
			var screen = MakeTouchArea("Screen", root);
			var letterSounds = screen.gameObject.AddComponent<LetterSoundManager>();
			letterSounds.move.audioSourceModel = screen.gameObject.AddComponent<AudioSource>();
			screen.gameObject.AddComponent<SoundNormaliser>();
			screen.gameObject.AddComponent<ColliderSkinManager>();

			// The watering can, its word already assembled: its animator pours.
			can = Make<Animator>("WateringCan", root);
			cluster = Make<LetterCluster>("Word", can.transform);
			// The word starts assembled, so holding the W at (-4, 3) pours from step 1 on.
			cluster.beginAssembled = true;
			cluster.nextStepAtAssembleEnd = false;
			cluster.disableMastermind = true;
			letter = Box<Letter>("W", cluster.transform, new Vector3(-4, 3, 0));
		}

		void Build(Transform root, float appleGrowthPower)
		{
			BuildCan(root);
			puzzle = Make<CrossOver_PuzzleController>("Puzzle", root);
			result = Make<ActivationSelector>("Result", puzzle.transform);
			Child("Success", result.transform);
			Child("Failure", result.transform);
			// Success is child 0 and Failure child 1, matching the tests' GetChild checks; the
			// selection starts at -1.
			result.SelectedIndex = -1;
			puzzle.selector = result;
			puzzle.lightPivotTransform = Child("Light", puzzle.transform);
			// The other plants fade out when the result shows (step 3).
			var othersFade = Make<StepBehaviour_Fade>("OthersFade", puzzle.transform);
			othersFade.gameObject.AddComponent<AudioSource>();
			// With BeforeStep at step 3, this is the fade the deactivation helper watches; the
			// failure test sees the first plant hidden once step 3 is reached.
			othersFade.range = StepBehaviour_ActivityBase.Range.BeforeStep;
			Set(othersFade, "step", 3);
			puzzle.deactivateOnFadeOut = Make<CrossOver_DeactivateOnFadeOut>("Deactivate", puzzle.transform);
			puzzle.deactivateOnFadeOut.stepFade = othersFade;

			pour = cluster.gameObject.AddComponent<CrossOver_PourOnClick>();
			pour.animator = can;
			pour.letterCluster = cluster;
			puzzle.wateringCan_pourOnClick = pour;

			// Only the first plant can grow at the start and carries the tested growth power; the
			// second, 4 to the right, waits for a seed.
			plant1 = MakePlant("Plant1", root, 0, true, appleGrowthPower);
			plant2 = MakePlant("Plant2", root, 4, false, 1f);

			// On failure: a blocking text (step 3) restarts the level once tapped; the ambiance fades out.
			var touchToContinue = Make<TouchToContinueController>("TouchToContinue", root);
			touchToContinue.touchCanvasAnimator = Make<Animator>("TouchCanvas", touchToContinue.transform);
			touchToContinue.textComponent = touchToContinue.gameObject.AddComponent<UnityEngine.UI.Text>();
			// A 100 by 100 button at the origin, which takes the tap that dismisses the failure
			// text.
			var screenButton = Box<gkButton>("ScreenButton", root, Vector3.zero);
			screenButton.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
			screenButton.gameObject.AddComponent<ScreenButton>();
			failureText = Make<StepBehaviour_Text>("FailureText", root);
			failureText.blockingText = true;
			// The text blocks at step 3 without moving to the next step. The restart test expects
			// a tap on it to reset the plants and, after the transition, return to step 2.
			failureText.nextStepAfterBlocking = false;
			Set(failureText, "step", 3);
			failureText.gameObject.AddComponent<CanvasRenderer>();
			failureText.gameObject.AddComponent<UnityEngine.UI.Text>();
			failureText.gameObject.AddComponent<CrossOver_RestartAfterFailure>();
			Make<CrossOver_RestartManager>("Restart", root);
			ambiance = Make<StepBehaviour_Fade>("Ambiance", root);
			// Range All keeps the ambiance across every step; the failure test expects its volume
			// at 0 about a second after the restart tap.
			ambiance.range = StepBehaviour_ActivityBase.Range.All;
			ambiance.gameObject.AddComponent<AudioSource>();
			ambiance.gameObject.AddComponent<CrossOver_RestartAmbianceSound>();
		}

		static void Boot(Action<Transform> build)
		{
			// 800 by 600 at 160 dpi fixes the screen points Screen returns and the centre tap at
			// (400, 300).
			EngineHost.SetScreen(800, 600, 160);
			MakeMainCamera();
			// The chapter's step controller is not returned here, so the tests read
			// StepController.Instance.
			StartChapter(6, build);
		}

		void HoldCan(bool down)
		{
			// Ended lifts the finger; Began leaves it held on the letter through Touch's
			// Stationary copy.
			Touch(Screen(letter.transform.position), down ? TouchPhase.Began : TouchPhase.Ended);
		}

		// Picks the first plant's apple, lets it go over the second plant, and lets its seed fall into the soil.
		void PlantSeed()
		{
			Touch(Screen(plant1.seed.transform.position), TouchPhase.Began);
			Touch(Screen(new Vector3(4, 1, 0)), TouchPhase.Moved);
			EngineHost.Frames(20);
			Touch(Screen(new Vector3(4, 1, 0)), TouchPhase.Ended);
			EngineHost.Frames(10);
			// The trigger is sent by hand once the seed has fallen for 10 frames.
			plant2.growth.seedReceiverCollider.SendMessage("OnTriggerEnter2D", plant1.seed.GetComponent<Collider2D>());
			EngineHost.RunFor(1f);
		}

		[Fact]
		public void J30_SeedOfAWateredPlantGrowsAStrongerOne()
		{
			Boot(root => Build(root, 1.5f));
			var steps = StepController.Instance;
			Assert.Equal(1, steps.Step);

			// Holding the can's letter pours; the water grows the first plant until its apples can be picked.
			HoldCan(true);
			Assert.True(pour.animator.GetCurrentAnimatorStateInfo(0).IsName("PourWatercan"));
			// The first plant's handle stays off until the plant has grown enough; three seconds
			// of water bring it to at least 0.85.
			Assert.False(plant1.handle.enabled);
			Water(plant1.ground, 3f);
			HoldCan(false);
			Assert.True(pour.animator.GetCurrentAnimatorStateInfo(0).IsName("PourWatercanInverse"));
			Assert.True(plant1.growth.GrowthPercent >= 0.85f);
			Assert.True(plant1.handle.enabled);

			// Picking the apple goes on to the next step; released, it turns into a seed and falls.
			Touch(Screen(plant1.seed.transform.position), TouchPhase.Began);
			Assert.Equal(2, steps.Step);
			// The pull, which carries the seed, is taken off the plant's hierarchy as soon as the
			// apple is picked.
			Assert.Null(plant1.apple.draggingPull.transform.parent);
			Touch(Screen(new Vector3(4, 1, 0)), TouchPhase.Moved);
			EngineHost.Frames(20);
			Assert.True(plant1.seed.transform.position.x > 3f);
			Touch(Screen(new Vector3(4, 1, 0)), TouchPhase.Ended);
			Assert.True(plant1.look.transform.GetChild(1).gameObject.activeSelf);
			float y = plant1.seed.transform.position.y;
			EngineHost.Frames(10);
			Assert.True(plant1.seed.transform.position.y < y);

			// The seed falls into the empty soil: a plant 1.5 times as strong, watered, succeeds.
			plant2.growth.seedReceiverCollider.SendMessage("OnTriggerEnter2D", plant1.seed.GetComponent<Collider2D>());
			Assert.False(plant1.seed.gameObject.activeSelf);
			Assert.Equal(1.5f, plant2.growth.GrowthPower);
			// The growth power also becomes the size scale, 1.5 on each axis.
			Assert.Equal(1.5f * Vector3.one, plant2.growth.plantSizeTransform.localScale);
			EngineHost.RunFor(1f);
			HoldCan(true);
			Water(plant2.ground, 3f);
			Assert.True(result.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(result.transform.GetChild(1).gameObject.activeSelf);
			// Once the result shows, the can turns back by itself, and holding the letter again
			// does not restart the pour.
			Assert.True(pour.animator.GetCurrentAnimatorStateInfo(0).IsName("PourWatercanInverse"));
			HoldCan(false);
			HoldCan(true);
			Assert.True(pour.animator.GetCurrentAnimatorStateInfo(0).IsName("PourWatercanInverse"));
			EngineHost.RunFor(1f);
			Assert.Equal(3, steps.Step);
			Assert.Equal("", errors.ToString());
		}

		// The first puzzle's parts: the can waters one plant until it is fully grown, then a seed dropped in the pot goes on.
		[Fact]
		public void J30_WateredPlantGrowsFullyAndSeedInPotGoesOn()
		{
			WateringCan_PourOnClick wateringCan = null;
			PlantGrowth plant = null;
			Pot_NextStepWhenReceiveSeed pot = null;
			SeedCollider seed = null;
			Boot(root =>
			{
				BuildCan(root);
				// This plant needs only an animator and a ground.
				plant = Make<PlantGrowth>("Plant", root);
				plant.animator = plant.gameObject.AddComponent<Animator>();
				plant.plantGround = Box<PlantGround>("Ground", plant.transform, new Vector3(0, -3, 0));
				wateringCan = cluster.gameObject.AddComponent<WateringCan_PourOnClick>();
				wateringCan.animator = can;
				wateringCan.plantGrowth = plant;
				pot = Box<Pot_NextStepWhenReceiveSeed>("Pot", root, new Vector3(3, -2, 0));
				seed = Make<SeedCollider>("Seed", root);
				seed.body = seed.gameObject.AddComponent<Rigidbody2D>();
				seed.gameObject.AddComponent<CircleCollider2D>();
				seed.gameObject.AddComponent<Seed_PlaceBehindPotOnActivation>().potTransform = pot.transform;
				seed.gameObject.SetActive(false);
			});
			var steps = StepController.Instance;
			HoldCan(true);
			Assert.True(can.GetCurrentAnimatorStateInfo(0).IsName("PourWatercan"));
			Water(plant.plantGround, 1.5f);
			// Half of the three seconds gives half the growth, and the growth also drives the
			// animator's normalized time.
			Assert.Equal(0.5f, plant.GrowthPercent, 1);
			Assert.Equal(0.5f, plant.animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
			Water(plant.plantGround, 1.5f);
			// Fully grown after three seconds, the plant turns the can back without the finger
			// being lifted.
			Assert.True(can.GetCurrentAnimatorStateInfo(0).IsName("PourWatercanInverse"));
			HoldCan(false);
			HoldCan(true);
			Assert.True(can.GetCurrentAnimatorStateInfo(0).IsName("PourWatercanInverse"));
			// The step reaches 2 within the next 2.1 seconds.
			EngineHost.RunFor(2.1f);
			Assert.Equal(2, steps.Step);

			// Switching the seed on moves it to the pot's position.
			seed.gameObject.SetActive(true);
			Assert.Equal(pot.transform.position, seed.transform.position);
			// The pot's trigger takes the seed away and moves the chapter to step 3.
			pot.SendMessage("OnTriggerEnter2D", seed.GetComponent<Collider2D>());
			Assert.False(seed.gameObject.activeSelf);
			Assert.Equal(3, steps.Step);
			Assert.Equal("", errors.ToString());
		}

		// A plant no stronger than the threshold fails; the tapped failure text restarts the level and its listeners react.
		[Fact]
		public void J30_WeakPlantFailsAndTheLevelRestarts()
		{
			Boot(root => Build(root, 1.2f));
			var steps = StepController.Instance;
			HoldCan(true);
			Water(plant1.ground, 3f);
			HoldCan(false);
			PlantSeed();
			// The seed hands on 1.2, which the test expects to fail.
			Assert.Equal(1.2f, plant2.growth.GrowthPower, 4);
			HoldCan(true);
			Water(plant2.ground, 3f);
			HoldCan(false);
			Assert.True(result.transform.GetChild(1).gameObject.activeSelf);
			// Only the first plant is listed to be hidden when the other plants fade out.
			Assert.Equal(new[] { plant1.growth.gameObject }, puzzle.deactivateOnFadeOut.gameObjectToDeactivates);

			// The result step shows the failure text and fades the other plants out.
			EngineHost.RunFor(2.5f);
			Assert.Equal(3, steps.Step);
			Assert.True(failureText.gameObject.activeSelf);
			Assert.False(plant1.growth.gameObject.activeSelf);

			// A tap at the screen's centre dismisses the failure text: the first plant is back, at
			// 0.2 growth and with its handle off.
			Touch(new Vector2(400, 300), TouchPhase.Began);
			Touch(new Vector2(400, 300), TouchPhase.Ended);
			Assert.True(plant1.growth.gameObject.activeSelf);
			Assert.Equal(0.2f, plant1.growth.GrowthPercent);
			Assert.False(plant1.handle.enabled);
			EngineHost.RunFor(1.1f);
			Assert.Equal(0f, ambiance.GetComponent<AudioSource>().volume);
			// The transition returns the chapter to step 2 and hides the failure text.
			GameHost.PlayTransition();
			Assert.Equal(2, steps.Step);
			Assert.False(failureText.gameObject.activeSelf);

			// The level plays again: the can pours, the first plant grows, and the count starts over.
			HoldCan(true);
			Assert.True(pour.animator.GetCurrentAnimatorStateInfo(0).IsName("PourWatercan"));
			Water(plant1.ground, 3f);
			Assert.True(plant1.handle.enabled);
			EngineHost.RunFor(1.5f);
			// The apple is not picked this time, so the step stays at 2.
			Assert.Equal(2, steps.Step);
			Assert.Equal("", errors.ToString());
		}
	}
}
