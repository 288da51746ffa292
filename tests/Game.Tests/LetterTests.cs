/*
 * Tests of words built from draggable letters. Each test authors a word template from letter
 * positions, starts a chapter with a copy of it, drags letters by touch and then checks whether
 * the word counts as assembled. After the 1.2 s assemble transition, it also checks where the
 * letters settle, the chapter step, and the components hooked on assembly: activation, animator
 * triggers, moving the word onto a basket, replacement by a prefab, click reporting and two words
 * meeting. Validators that decide where a letter belongs are checked both inside a chapter and by
 * calling them directly. Assembled letters settle around the mean of their dropped positions,
 * which gives the expected coordinates below.
 */
using System;
using System.Collections.Generic;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class LetterTests : GameTestBase
	{
		// Drags the 2nd and 3rd letters beside the 1st one (at (-3, 2)); the last one lands 0.3 above its slot.
		static void AssembleByTouches(float lastOffset = 0.3f)
		{
			// With the default offset of 0.3 the last letter lands at (-1, 2.3), still close
			// enough; 1 puts it at (-1, 3), which is rejected; 0 puts it exactly in the slot.
			Drag(Scattered[1], new Vector3(-2f, 2f, 0f));
			Drag(Scattered[2], new Vector3(-1f, 2f + lastOffset, 0f));
		}

		[Fact]
		public void J11_WordAssemblesFromTouches()
		{
			// Its audio sources are searched below for the success sound.
			var managers = MakeCommonObjects();
			int begun = 0, ended = 0;
			Action onBegin = () => begun++, onEnd = () => ended++;
			// The events are static, so the handlers are removed in finally, or later tests would
			// still count.
			LetterClusterManager.onAssemblingBegin += onBegin;
			LetterClusterManager.onAssemblingEnd += onEnd;
			try
			{
				// Two hooks on one lamp: the later in priority (switching it off) has the last word, whatever their order on the object.
				var template = AuthorWord(Word, Scattered);
				var lamp = new GameObject("Lamp");
				foreach (var on in new[] { false, true })
				{
					// The switching-off hook (priority 1) is added first and the switching-on hook
					// (priority 0) second.
					var hook = template.gameObject.AddComponent<OnAssemble_Activate>();
					hook.activationAtStart = OnAssemble_Activate.EStartActivation.DoNothing;
					hook.activationGroup.gameObjects = new[] { lamp };
					hook.activate = on;
					hook.priorityActivation = on ? 0 : 1;
				}
				var cluster = StartChapterWithCopyOf(template);
				var letters = cluster.LettersToAssemble;
				// Assembling begins as soon as the chapter starts, since step 1 is the word's
				// step.
				Assert.Equal(1, begun);

				Drag(Scattered[1], new Vector3(-2f, 2f, 0f));
				Near(new Vector3(-2f, 2f, 0f), letters[1].transform.position);
				Assert.False(cluster.IsObjectAssembled);
				Drag(Scattered[2], new Vector3(-1f, 2.3f, 0f));
				// The last letter, 0.3 above its slot, still completes the word, and the end event
				// fires once.
				Assert.True(cluster.IsObjectAssembled);
				Assert.Equal(1, ended);
				var source = Array.Find(managers.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "success");
				Assert.True(source.isPlaying);

				// 1.2 s covers the assemble transition, after which the chapter moves to step 2.
				EngineHost.RunFor(1.2f);
				Assert.Equal(2, StepController.Instance.Step);
				// Dropped at y 2, 2 and 2.3, the letters settle on their mean (2 + 2 + 2.3) / 3 =
				// 2.1, keeping their x of -3, -2 and -1.
				for (int i = 0; i < 3; ++i)
					Near(new Vector3(-3f + i, 2.1f, 0f), letters[i].transform.position);
				Assert.False(letters[0].EnableDrag);
				Assert.False(lamp.activeSelf);
			}
			finally
			{
				LetterClusterManager.onAssemblingBegin -= onBegin;
				LetterClusterManager.onAssemblingEnd -= onEnd;
			}
		}

		[Fact]
		public void MisplacedLetterKeepsWordApart()
		{
			var managers = MakeCommonObjects();
			var cluster = StartChapterWithCopyOf(AuthorWord(Word, Scattered));
			AssembleByTouches(1f);
			EngineHost.RunFor(1.2f);
			Assert.False(cluster.IsObjectAssembled);
			Assert.Equal(1, StepController.Instance.Step);
			// No manager sound plays when the word stays apart.
			Assert.DoesNotContain(managers.GetComponents<AudioSource>(), s => s.isPlaying);
			// The rejected letter stays where it was dropped.
			Near(new Vector3(-1f, 3f, 0f), cluster.LettersToAssemble[2].transform.position);

			// Put back in its slot, the word assembles.
			Drag(new Vector3(-1f, 3f, 0f), new Vector3(-1f, 2f, 0f));
			Assert.True(cluster.IsObjectAssembled);
		}

		[Fact]
		public void DuplicatedLettersTakeEitherSlot()
		{
			// The 2nd and 3rd letters are the same: swapped, the word still assembles, each one staying in the slot it fills.
			MakeCommonObjects();
			var template = AuthorWord(Word, Scattered);
			var saved = template.GetComponentsInChildren<Letter>(true);
			template.gameObject.AddComponent<DuplicatedLetterGroup>().letters = new[] { saved[1], saved[2] };
			var cluster = StartChapterWithCopyOf(template);
			var letters = cluster.LettersToAssemble;
			// Letter 2 is dropped in letter 1's slot and letter 1 goes 0.3 above letter 2's slot.
			Drag(Scattered[2], new Vector3(-2f, 2f, 0f));
			Drag(Scattered[1], new Vector3(-1f, 2.3f, 0f));
			Assert.True(cluster.IsObjectAssembled);
			EngineHost.RunFor(1.2f);
			// The y mean is again 2.1, and each letter keeps the slot it filled, so letter 2 ends
			// at x -2.
			Near(new Vector3(-2f, 2.1f, 0f), letters[2].transform.position);
			Near(new Vector3(-1f, 2.1f, 0f), letters[1].transform.position);
		}

		[Fact]
		public void PastItsStepTheWordAssemblesAtOnce()
		{
			// No touch: the step after the word's own assembles it, each of the two same letters taking its own slot.
			MakeCommonObjects();
			// The mean of these positions is (-0.8, -1/3), so the settled letters, one unit apart,
			// lie at x -1.8, -0.8 and 0.2.
			var template = AuthorWord(Word, new[] { new Vector2(-3f, 2f), new Vector2(0.6f, 0f), new Vector2(0f, -3f) });
			var saved = template.GetComponentsInChildren<Letter>(true);
			template.gameObject.AddComponent<DuplicatedLetterGroup>().letters = new[] { saved[1], saved[2] };
			var cluster = StartChapterWithCopyOf(template);
			// Moving past the word's step assembles it with no touch at all.
			StepController.Instance.NextStep();
			Assert.True(cluster.IsObjectAssembled);
			EngineHost.RunFor(1.2f);
			for (int i = 0; i < 3; ++i)
				Near(new Vector3(-1.8f + i, -1f / 3f, 0f), cluster.LettersToAssemble[i].transform.position);
			Assert.Equal(2, StepController.Instance.Step);
			Assert.False(SceneController.Instance.ChapterEnd);
		}

		[Fact]
		public void J12_ValidatorDecidesWhereALetterBelongs()
		{
			// The last letter belongs in a zone above its slot (through a reference to a shape comparison), not in the slot itself.
			MakeCommonObjects();
			var template = AuthorWord(Word, Scattered);
			var last = template.GetComponentsInChildren<Letter>(true)[2];
			var inZone = last.gameObject.AddComponent<LetterValidator_ShapeComparaison>();
			// A 1 × 1 zone centred at (-1, 3), one unit above the last slot, must hold the
			// letter's 0.4 square foot.
			inZone.container = Rectangle("Zone", template.transform, new Vector2(-1f, 3f), Vector2.one);
			inZone.containee = Rectangle("Foot", last.transform, last.transform.position, new Vector2(0.4f, 0.4f));
			var reference = last.gameObject.AddComponent<LetterValidator_Reference>();
			reference.referedValidator = inZone;
			// The letter is judged through the reference rather than directly by the shape
			// comparison.
			last.validatorOverride = reference;
			var cluster = StartChapterWithCopyOf(template);

			// Offset 0 drops the last letter exactly in its slot, which the zone rejects.
			AssembleByTouches(0f);
			Assert.False(cluster.IsObjectAssembled);
			Drag(new Vector3(-1f, 2f, 0f), new Vector3(-1f, 3f, 0f));
			Assert.True(cluster.IsObjectAssembled);
		}

		[Fact]
		public void ValidatorCombinations()
		{
			MakeCommonObjects();
			var letter = Make<BoxCollider2D>("Letter").gameObject.AddComponent<Letter>();
			var foot = Rectangle("Foot", letter.transform, Vector2.zero, new Vector2(0.4f, 0.4f));
			// Builds a 2 × 2 zone at a given point around the letter's foot at the origin,
			// optionally negated.
			Func<Vector2, bool, LetterValidatorBase> zone = (at, not) =>
			{
				var v = letter.gameObject.AddComponent<LetterValidator_ShapeComparaison>();
				v.container = Rectangle("Zone", null, at, new Vector2(2f, 2f));
				v.containee = foot;
				v.not = not;
				return v;
			};
			// yes holds the foot, no at (5, 0) does not, and notNo is no negated, so it holds.
			LetterValidatorBase yes = zone(Vector2.zero, false), no = zone(new Vector2(5f, 0f), false), notNo = zone(new Vector2(5f, 0f), true);
			Func<LetterValidator_Aggregate.EAggregationType, LetterValidatorBase[], bool> check = (type, list) =>
			{
				var aggregate = letter.gameObject.AddComponent<LetterValidator_Aggregate>();
				aggregate.aggregationType = type;
				aggregate.validators.AddRange(list);
				return aggregate.IsLetterEmplacementValid(letter, null);
			};
			var and = LetterValidator_Aggregate.EAggregationType.And;
			var or = LetterValidator_Aggregate.EAggregationType.Or;
			var count = LetterValidator_Aggregate.EAggregationType.Accumulation;
			// And needs every sub-validator to hold and Or needs any one; Accumulation passes with
			// yes, no and notNo but fails with yes and no alone.
			Assert.True(check(and, new[] { yes, notNo }));
			Assert.False(check(and, new[] { yes, no }));
			Assert.True(check(or, new[] { no, yes }));
			Assert.False(check(or, new[] { no }));
			Assert.True(check(count, new[] { yes, no, notNo }));
			Assert.False(check(count, new[] { yes, no }));
			// And over an empty list holds.
			Assert.True(check(and, new LetterValidatorBase[0]));

			// A negated reference to yes fails because yes holds.
			var negated = letter.gameObject.AddComponent<LetterValidator_Reference>();
			negated.referedValidator = yes;
			negated.not = true;
			Assert.False(negated.IsLetterEmplacementValid(letter, null));

			// Distance: the nearest valid sub-validator's (here the letter's distance to a transform), infinite when invalid.
			var aggregate2 = letter.gameObject.AddComponent<LetterValidator_Aggregate>();
			aggregate2.validators.AddRange(new[] { yes, notNo });
			var target = new GameObject("Target").transform;
			target.position = new Vector3(3f, 4f, 0f);
			notNo.distanceEvaluatorOverride = letter.gameObject.AddComponent<LetterDistanceEvaluator_DistanceLetterToTransform>();
			((LetterDistanceEvaluator_DistanceLetterToTransform)notNo.distanceEvaluatorOverride).transform = target;
			// Both sub-validators hold, and yes gives 0.
			Assert.Equal(0f, aggregate2.ComputeDistanceFromValidPosition(letter, null));
			yes.not = true;
			// The letter at the origin is √(3² + 4²) = 5 from the target at (3, 4).
			Assert.Equal(5f, notNo.ComputeDistanceFromValidPosition(letter, null));
			// Once yes is negated the aggregate no longer holds, so its distance is infinite even
			// though notNo alone gives 5.
			Assert.Equal(float.PositiveInfinity, aggregate2.ComputeDistanceFromValidPosition(letter, null));
		}

		/// <summary>
		/// Sends began, moved and ended touches, then runs one frame, so the drop is handled before
		/// the next line.
		/// </summary>
		static void Press(Vector3 from, Vector3 to)
		{
			Touch(TouchPhase.Began, from);
			Touch(TouchPhase.Moved, to);
			Touch(TouchPhase.Ended, to);
			EngineHost.Frame();
		}

		[Fact]
		public void J13_AssembledWordIsCarriedToTheBasketAndFished()
		{
			MakeCommonObjects();
			var prize = new GameObject("Prize");
			var face = Make<Animator>("Face");
			// The basket is at (5, -3), with its two ends at x -5 and -1 at y -4.
			var basket = Make<MoveItemFished>("Basket");
			basket.transform.position = new Vector3(5f, -3f, 0f);
			basket.animToTrigger = basket.gameObject.AddComponent<Animator>();
			basket.objectTransform1 = new GameObject("Left").transform;
			basket.objectTransform2 = new GameObject("Right").transform;
			basket.objectTransform1.position = new Vector3(-5f, -4f, 0f);
			basket.objectTransform2.position = new Vector3(-1f, -4f, 0f);

			var template = AuthorWord(Word, Scattered);
			var go = template.gameObject;
			go.AddComponent<OnAssemble_Activate>().activationGroup.gameObjects = new[] { prize };
			var state = go.AddComponent<OnAssembledChangeState>();
			state.animatorsToSendTriggerOnActivate.Add(face);
			state.nameTriggerToSend_Begin = "Smile";
			state.nameTriggerToSend = "Laugh";
			var move = go.AddComponent<MoveLetterCluster>();
			// Dragging is limited to a 3 × 1 area that must stay on screen.
			move.bounds.useDraggingBounds = true;
			move.bounds.size = new Vector2(3f, 1f);
			var close = go.AddComponent<OnObjectCloseMoveMyself>();
			close.objectTransform = basket.transform;
			// A drop at (5, -2.5) is 0.5 from the basket, within this 1.5 trigger.
			close.distanceTrigger = 1.5f;
			close.transition.duration = 0.5f;
			close.SendMessageToTarget = true;
			close.followObjectTransformOnceAttached = false;
			var cluster = StartChapterWithCopyOf(template);
			basket.lettersToFish = new List<Letter> { cluster.LettersToAssemble[0] };
			Assert.False(prize.activeSelf);

			AssembleByTouches();
			// The begin trigger fires on assembly, and the prize and the second trigger follow
			// once the transition is over.
			Assert.True(face.GetBool("Smile"));
			EngineHost.RunFor(1.2f);
			Assert.True(prize.activeSelf);
			Assert.True(face.GetBool("Laugh"));
			// The word's centre is the letters' mean, (-2, 2.1).
			Near(new Vector3(-2f, 2.1f, 0f), cluster.transform.position);

			// The whole word follows the finger but stays on screen (3 units wide: its centre at most 8.89 - 1.5 right).
			Press(new Vector3(-2f, 2.1f, 0f), new Vector3(12f, 2.1f, 0f));
			Near(new Vector3(16f / 9f * 5f - 1.5f, 2.1f, 0f), cluster.transform.position);
			// The last letter keeps its one unit to the right of the centre.
			Near(new Vector3(16f / 9f * 5f - 0.5f, 2.1f, 0f), cluster.LettersToAssemble[2].transform.position);

			// Dropped near the basket, it moves onto it, tells the basket, and can no longer be dragged.
			Press(cluster.transform.position, new Vector3(5f, -2.5f, 0f));
			EngineHost.RunFor(0.6f);
			Near(basket.transform.position, cluster.transform.position);
			Assert.True(basket.animToTrigger.GetBool("WaitMovingLetter"));
			// Once the word is attached to the basket, a further drag leaves it in place.
			Press(cluster.transform.position, new Vector3(0f, -2.5f, 0f));
			Near(basket.transform.position, cluster.transform.position);

			// Once the basket's animation is back to its origin, the word is carried between its two ends.
			basket.animToTrigger.Play("Origin");
			EngineHost.RunFor(1.2f);
			var at = cluster.transform.position;
			Assert.InRange(at.x, -5f, -1f);
			Assert.InRange(at.y, -4f, -3.9f);
			// Once the word has been handed over, its move component is removed.
			Assert.Null(cluster.GetComponent<OnObjectCloseMoveMyself>());
			Assert.True(basket.animToTrigger.GetBool("AllLettersFished"));
		}

		// Watching for its target every frame, an object goes on to the next step as it begins to move onto it.
		[Fact]
		public void WatchingObjectStepsOnAsItBeginsToMove()
		{
			OnObjectCloseMoveMyself key = null;
			var steps = StartChapter(3, root =>
			{
				key = Make<OnObjectCloseMoveMyself>("Key", root);
				// The key does not wait for a word; it checks its distance to the lock every
				// frame.
				key.ActivateOnObjectAssembled = false;
				key.detectOn = OnObjectCloseMoveMyself.DetectionType.Loop;
				key.stepMode = OnObjectCloseMoveMyself.ENextStepMode.OnMoveBegin;
				key.objectTransform = Child("Lock", root);
				// At x 9 the lock is too far, so step 1 holds.
				key.objectTransform.position = new Vector3(9f, 0f, 0f);
			});
			Assert.Equal(1, steps.Step);
			key.objectTransform.position = new Vector3(1f, 0f, 0f);
			EngineHost.Frame();
			// Moving the lock to x 1 brings it in range, and the step advances in the same frame
			// as the move begins.
			Assert.Equal(2, steps.Step);
			EngineHost.RunFor(1.1f);
			// 1.1 s lets the key finish moving onto the lock.
			Near(new Vector3(1f, 0f, 0f), key.transform.position);
		}

		[Fact]
		public void AssembledWordIsReplacedByItsPrefabWhereItStands()
		{
			MakeCommonObjects();
			var statue = new GameObject("Statue");
			statue.transform.position = new Vector3(9f, 9f, 0f);
			var dance = Make<Animator>("Dance");
			dance.enabled = false;
			var template = AuthorWord(Word, Scattered);
			template.gameObject.AddComponent<ReplaceObjectByPrefab>().prefab = statue;
			template.gameObject.AddComponent<ActivateAnimatorComponent>().animator = dance;
			var cluster = StartChapterWithCopyOf(template);
			var chapter = cluster.transform.parent;
			AssembleByTouches();
			EngineHost.RunFor(1.2f);
			// Unity's == reports the destroyed cluster as null.
			Assert.True(cluster == null);
			// The clone is placed under the chapter at the word's settled centre, (-2, 2.1).
			Near(new Vector3(-2f, 2.1f, 0f), chapter.Find("Statue(Clone)").position);
			Assert.True(dance.enabled);
		}

		[Fact]
		public void AssembledWordReportsClicksButNotHolds()
		{
			MakeCommonObjects();
			var face = Make<Animator>("Face");
			var template = AuthorWord(Word, Scattered);
			var click = template.gameObject.AddComponent<OnClickChangeState>();
			click.animatorsToSendTriggerOnClick.Add(face);
			click.nameTriggerToSendOnPress = "Press";
			click.nameTriggerToSendOnRelease = "Release";
			click.nameTriggerToSendOnClick = "Click";
			var cluster = StartChapterWithCopyOf(template);
			AssembleByTouches();
			EngineHost.RunFor(1.2f);

			// Presses the mouse on the word's centre, holds it for the given time, then releases
			// at moveTo.
			Action<float, Vector3> mouse = (hold, moveTo) =>
			{
				var cam = Camera.main;
				EngineHost.SetMouse(cam.WorldToScreenPoint(new Vector3(-2f, 2.1f, 0f)), true);
				EngineHost.RunFor(hold);
				EngineHost.SetMouse(cam.WorldToScreenPoint(moveTo), false);
				EngineHost.Frame();
			};
			// A short press and release in place sends all three triggers.
			mouse(0.1f, new Vector3(-2f, 2.1f, 0f));
			Assert.True(face.GetBool("Press") && face.GetBool("Release") && face.GetBool("Click"));
			foreach (var hold in new[] { 0.1f, 0.5f })
			{
				face.ResetTrigger("Click");
				// A 0.1 s press that moves 0.5 to the right, and a 0.5 s hold in place, are both
				// not clicks.
				mouse(hold, new Vector3(hold > 0.2f ? -2f : -1.5f, 2.1f, 0f));
				Assert.False(face.GetBool("Click"));
			}
		}

		[Fact]
		public void TwoAssembledWordsBroughtTogetherChangeState()
		{
			// Both words in one saved group: the second one assembled by touch moves the chapter on, which assembles the first.
			MakeCommonObjects();
			var meet = Make<Animator>("Meet");
			var group = new GameObject("Words");
			group.SetActive(false);
			var first = AuthorWord(Word, Scattered);
			var second = AuthorWord(Word, new[] { new Vector2(-6f, -4f), new Vector2(6f, -4f), new Vector2(6f, 4f) });
			var anchors = new List<Anchor>();
			foreach (var word in new[] { first, second })
			{
				word.transform.SetParent(group.transform, false);
				word.gameObject.SetActive(true);
				anchors.Add(Make<Anchor>("Anchor", word.transform));
				anchors[anchors.Count - 1].letterCluster = word;
			}
			// Only the first word can be dragged once assembled.
			first.gameObject.AddComponent<MoveLetterCluster>();
			var state = first.gameObject.AddComponent<OnTwoLetterClusterCloseChangeState>();
			state.anchor1 = anchors[0];
			state.anchor2 = anchors[1];
			state.animatorsToSendTriggerOnActivate.Add(meet);
			state.nameTriggerToSend = "Meet";
			var clusters = StartChapterWithCopyOf(group).GetComponentsInChildren<LetterCluster>();

			// Moves the second word's last two letters to (-5, -4) and (-4, -4), next to its first
			// at (-6, -4).
			Drag(new Vector3(6f, -4f, 0f), new Vector3(-5f, -4f, 0f));
			Drag(new Vector3(6f, 4f, 0f), new Vector3(-4f, -4f, 0f));
			EngineHost.RunFor(1.2f);
			Assert.True(clusters[0].IsObjectAssembled);
			EngineHost.RunFor(1.2f);
			// Both words assembled is not enough; Meet needs them to be brought together.
			Assert.False(meet.GetBool("Meet"));
			// Drags the first word down to (-5, -2.5), near the second word's centre at (-5, -4),
			// which brings their anchors close.
			Press(new Vector3(0f, 1f / 3f, 0f), new Vector3(-5f, -2.5f, 0f));
			Assert.True(meet.GetBool("Meet"));
		}
	}
}
