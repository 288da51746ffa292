/*
 * Drives a chapter's step controller through StartChapter and OnStep, checking three things: that
 * steps advance in order and the last one ends the chapter, that step behaviours react to a step's
 * begin and end, and that activity ranges decide which behaviours are active. Each test calls
 * NextStep, sets Step, calls Restart, or lets engine time pass, then reads steps.Step, object
 * activity, transforms, animator flags and the save record. Ending the chapter sets ChapterEnd and
 * records it in GameSave.
 */
using System;
using System.Linq;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class StepTests : GameTestBase
	{
		[Fact]
		public void J06_StepsRunInOrderAndTheLastOneCompletesTheChapter()
		{
			StepBehaviour_Activation first = null, second = null, third = null;
			StepBehaviour_Position late = null, early = null;
			var steps = StartChapter(3, root =>
			{
				first = OnStep<StepBehaviour_Activation>(root, 1);
				second = OnStep<StepBehaviour_Activation>(root, 2);
				third = OnStep<StepBehaviour_Activation>(root, 3);
				// Two positions on one object: the one later in stepBehaviourOrder has the last word.
				late = OnStep<StepBehaviour_Position>(root, 1, "Moved");
				late.stepBehaviourOrder = 2;
				late.onStep = Vector3.right;
				early = late.gameObject.AddComponent<StepBehaviour_Position>();
				early.stepBehaviourOrder = 1;
				early.onStep = Vector3.up;
			});

			// The chapter opens on step 1 with only the first activation switched on.
			Assert.Equal(1, steps.Step);
			Assert.True(first.gameObject.activeSelf);
			Assert.False(second.gameObject.activeSelf);
			Assert.Equal(Vector3.right, late.transform.localPosition);

			// NextStep(0.5f) delays the change: the chapter is still on step 1 at 0.4 s and on
			// step 2 by 0.6 s, with the two activations swapped.
			steps.NextStep(0.5f);
			EngineHost.RunFor(0.4f);
			Assert.Equal(1, steps.Step);
			EngineHost.RunFor(0.2f);
			Assert.Equal(2, steps.Step);
			Assert.False(first.gameObject.activeSelf);
			Assert.True(second.gameObject.activeSelf);

			// Setting Step directly to 3 marks the last step; Restart(1) returns to step 1 and its
			// activations.
			steps.Step = 3;
			Assert.True(steps.LastStep);
			Assert.True(third.gameObject.activeSelf);
			steps.Restart(1);
			Assert.True(first.gameObject.activeSelf);
			Assert.False(third.gameObject.activeSelf);

			// From step 1, two NextStep calls only reach step 3; the third, made on the last step,
			// ends the chapter, records it as completed and sets the interlude state to Opening.
			steps.NextStep();
			steps.NextStep();
			Assert.False(SceneController.Instance.ChapterEnd);
			steps.NextStep();
			Assert.True(SceneController.Instance.ChapterEnd);
			Assert.True(GameSave.IsCompleted(2, 0));
			Assert.Equal(EInterludeState.Opening, InterludeStateManager.State);
		}

		[Fact]
		public void J07_StepReactionsFollowTheSteps()
		{
			StepBehaviour_Activation shown = null;
			StepBehaviour_Scale scaled = null;
			StepBehaviour_Transform door = null;
			selsavio.ActivationSelector doorState = null;
			StepBehaviour_MoveTo mover = null;
			StepBehaviour_Animator_SetTrigger trigger = null;
			StepBehaviour_PlaySound sound = null;
			UniAudio.AudioManager audio = null;
			AnimationEvent_NextStep animationEvent = null;
			var steps = StartChapter(6, root =>
			{
				audio = Make<UniAudio.AudioManager>("Audio", root);
				shown = OnStep<StepBehaviour_Activation>(root, 1);
				// The deactivation waits 0.5 s after step 1 ends.
				shown.deactivationDelay = 0.5f;
				scaled = OnStep<StepBehaviour_Scale>(root, 1);
				// The scale is doubled on step 1, and leaving the step restores it to one.
				scaled.onStep = Vector3.one * 2f;

				// The door's two places are recorded in the editor, as its inspector does.
				EngineHost.SetPlaying(false);
				door = OnStep<StepBehaviour_Transform>(root, 1, "Door");
				// After this sequence the door's OnStep pose is (2, 0, 0) and its OutOfStep pose
				// is the origin, as the checks at 1.1 s and after step 2 show.
				door.State = StepBehaviour_Transform.EState.OnStep;
				door.transform.localPosition = new Vector3(2f, 0f, 0f);
				door.State = StepBehaviour_Transform.EState.OutOfStep;
				EngineHost.SetPlaying(true);
				// The in transition is used, and the out transition lasts 1 s, within the 1.2 s
				// waited after step 2.
				door.transition_In.useTransition = true;
				door.transition_Out.transition.duration = 1f;
				doorState = Make<selsavio.ActivationSelector>("DoorState", root);
				Child("Closed", doorState.transform);
				Child("Open", doorState.transform);
				// When the door's transition ends, the activator selects child 1, Open, on
				// entering the step and child 0, Closed, on leaving it.
				var activator = Make<StepBehaviour_Transform_TransitionEndActivator>("DoorEnd", root);
				activator.stepTransform = door;
				activator.activator = doorState;

				mover = OnStep<StepBehaviour_MoveTo>(root, 2, "Mover");
				mover.target = Child("Target", root);
				mover.target.position = new Vector3(4f, 1f, 0f);
				mover.deactivateAtEnd = true;
				trigger = OnStep<StepBehaviour_Animator_SetTrigger>(root, 1, "Animated");
				trigger.gameObject.AddComponent<Animator>();
				sound = OnStep<StepBehaviour_PlaySound>(root, 2);
				sound.sound = AudioClip.Create("Bell", 44100, 1, 44100, false);
				sound.setAndPlay = true;
				// A NextStep behaviour on step 2 fires after 1.5 s: the chapter is still on step 2
				// at 1.2 s and on step 3 by 1.6 s.
				OnStep<StepBehaviour_NextStep>(root, 2).onStepBegin.delay = 1.5f;
				animationEvent = Make<AnimationEvent_NextStep>("Clip", root);
				OnStep<StepBehaviour_ChapterEnd>(root, 5).onStepBegin.delay = 0.5f;
			});
			var animator = trigger.GetComponent<Animator>();

			// On step 1 the scale and the OnStepBegin flag are already set; 1.1 s lets the door's
			// in transition finish.
			Assert.Equal(Vector3.one * 2f, scaled.transform.localScale);
			Assert.True(animator.GetBool("OnStepBegin"));
			EngineHost.RunFor(1.1f);
			Assert.Equal(new Vector3(2f, 0f, 0f), door.transform.localPosition);
			Assert.Equal(1, doorState.SelectedIndex);

			// On step 2, the activation stays on through its delay, OnStepEnd replaces
			// OnStepBegin, and the bell plays on an AudioManager source.
			steps.NextStep();
			Assert.True(shown.gameObject.activeSelf);
			Assert.Equal(Vector3.one, scaled.transform.localScale);
			Assert.True(animator.GetBool("OnStepEnd"));
			Assert.False(animator.GetBool("OnStepBegin"));
			Assert.Single(audio.GetComponents<AudioSource>(), s => s.clip == sound.sound && s.isPlaying);
			// 1.2 s later, the delayed deactivation is done, the door is back at the origin and
			// closed, and the mover has reached its target and switched itself off.
			EngineHost.RunFor(1.2f);
			Assert.False(shown.gameObject.activeSelf);
			Assert.Equal(Vector3.zero, door.transform.localPosition);
			Assert.Equal(0, doorState.SelectedIndex);
			Assert.Equal(new Vector3(4f, 1f, 0f), mover.transform.position);
			Assert.False(mover.gameObject.activeSelf);
			Assert.Equal(2, steps.Step);
			EngineHost.RunFor(0.4f);
			Assert.Equal(3, steps.Step);

			// The animation event and a state machine behaviour's OnStateEnter each advance one
			// step, to 4 and then 5.
			animationEvent.SendMessage("NextStep");
			Assert.Equal(4, steps.Step);
			var onEnter = ScriptableObject.CreateInstance<StateMachineBehaviour_NextStep>();
			onEnter.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
			Assert.Equal(5, steps.Step);
			Assert.False(SceneController.Instance.ChapterEnd);
			// 0.6 s on step 5 passes the chapter-end behaviour's 0.5 s delay, so the chapter ends.
			EngineHost.RunFor(0.6f);
			Assert.True(SceneController.Instance.ChapterEnd);
			Assert.True(GameSave.IsCompleted(2, 0));
		}

		[Fact]
		public void ActivityRangesDecideWhichBehavioursAreActive()
		{
			StepBehaviour_Activation[] all = null;
			StartChapter(3, root =>
			{
				// make places an activation on the given step with the given range.
				Func<StepBehaviour_ActivityBase.Range, int, StepBehaviour_Activation> make = (range, step) =>
				{
					var b = OnStep<StepBehaviour_Activation>(root, step);
					b.range = range;
					return b;
				};
				all = new[]
				{
					make(StepBehaviour_ActivityBase.Range.OnStep, 2),
					make(StepBehaviour_ActivityBase.Range.BeforeStep, 2),
					make(StepBehaviour_ActivityBase.Range.AfterStep, 2),
					Set(Set(make(StepBehaviour_ActivityBase.Range.Range, 0), "rangeStepBegin", 1), "rangeStepEnd", 2),
					make(StepBehaviour_ActivityBase.Range.All, 0),
					make(StepBehaviour_ActivityBase.Range.AfterStep, 1),
					make(StepBehaviour_ActivityBase.Range.OnStep, 1),
					make(StepBehaviour_ActivityBase.Range.OnStep, 2),
				};
				all[4].endType = StepBehaviour_ActivityBase.EEndType.ChapterEnd;
				all[5].endType = StepBehaviour_ActivityBase.EEndType.LastStep;
				all[6].externalDeactivation = true;
				all[7].externalActivation = true;
			});
			// One character per behaviour, in array order, where 1 means active.
			Func<string> states = () => string.Concat(all.Select(b => b.gameObject.activeSelf ? "1" : "0"));

			// On step 1: OnStep 2 is off, BeforeStep 2 on, AfterStep 2 off, range 1 to 2 on, All
			// on, AfterStep 1 on (its own step counts), OnStep 1 on, and the externally activated
			// OnStep 2 off.
			Assert.Equal("01011110", states());
			StepController.Instance.NextStep();
			// On step 2, BeforeStep 2 turns off while AfterStep 2 turns on; the
			// external-deactivation step 1 behaviour stays on, and the external-activation step 2
			// one stays off.
			Assert.Equal("10111110", states());
			StepController.Instance.NextStep();
			// On step 3, the range ends after step 2 and AfterStep 1 ends because its end type is
			// LastStep.
			Assert.Equal("00101010", states());
			StepController.Instance.NextStep();
			// The chapter's end switches off All, whose end type is ChapterEnd.
			Assert.True(SceneController.Instance.ChapterEnd);
			Assert.Equal("00100010", states());
		}
	}
}
