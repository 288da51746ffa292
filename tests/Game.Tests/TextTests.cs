/*
 * Builds chapters whose steps show text, feeds taps through EngineHost and checks the step
 * reached, the help canvas, the text's alpha and the voice-over. AddTouchToContinue sets the
 * shared touch field, so it has to run inside each chapter's builder before Help or touch is read.
 * Line makes a step-bound red Text tied to a localisation id.
 */
using Player;
using selsavio;
using UniLocalisation;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class TextTests : GameTestBase
	{
		/// <summary>
		/// Null until AddTouchToContinue runs; Help and the colour checks read it.
		/// </summary>
		TouchToContinueController touch;

		// The chapter's touch-to-continue parts: a camera, the full-screen button and the controller with its help canvas.
		void AddTouchToContinue(Transform root)
		{
			MakeMainCamera(root);
			var button = Make<gkButton>("ScreenButton", root);
			// The tap from Tap, at the screen centre, has to land on this box to count.
			button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
			button.gameObject.AddComponent<ScreenButton>();
			touch = Make<TouchToContinueController>("TouchToContinue", root);
			touch.touchCanvasAnimator = Make<Animator>("Help", touch.transform);
			touch.textComponent = Make<Text>("Touch", touch.transform);
			// The tests wait about a second past the point where a tap is awaited before they
			// expect the help canvas.
			touch.delay = 1f;
		}

		static StepBehaviour_Text Line(Transform root, int step, string id)
		{
			var line = OnStep<StepBehaviour_Text>(root, step, id);
			var text = Make<Text>("Text", line.transform);
			// Red lets J09 check that the touch prompt takes the colour of the blocking text.
			text.color = Color.red;
			text.gameObject.AddComponent<CanvasRenderer>();
			// The id also names the voice-over clip, so J09 can find the matching clip playing.
			Set(text.gameObject.AddComponent<LocalisedUIText>().localisedText, "localisationID", id);
			return line;
		}

		static void Tap()
		{
			// Press and release fall on separate frames, because a click needs a down frame
			// followed by an up frame.
			var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			EngineHost.SetMouse(centre, true);
			EngineHost.Frame();
			EngineHost.SetMouse(centre, false);
			EngineHost.Frame();
		}

		/// <summary>
		/// Its activeSelf tells whether the help prompt is showing.
		/// </summary>
		GameObject Help { get { return touch.touchCanvasAnimator.gameObject; } }

		[Fact]
		public void J09_BlockingTextWaitsForATapThenGoesOn()
		{
			StepBehaviour_Text line = null;
			AudioSource voice = null;
			var continued = 0;
			StartChapter(3, root =>
			{
				AddTouchToContinue(root);
				voice = Make<AudioSource>("VoiceOver", root);
				voice.gameObject.AddComponent<VoiceOverManager>().voiceOverClips.Add(AudioClip.Create("Chapter_Path_Line", 44100, 1, 44100, false));
				line = Line(root, 1, "Chapter_Path_Line");
				line.blockingText = true;
				line.onContinue += () => ++continued;
			});
			var canvas = line.GetComponentInChildren<CanvasRenderer>();
			Assert.True(voice.isPlaying);
			Assert.Equal("Chapter_Path_Line", voice.clip.name);

			// A tap this early is not taken, so the chapter stays on step 1.
			Tap();
			Assert.Equal(1, StepController.Instance.Step);
			// After one second the text is fully shown but the help is still hidden; it appears
			// one second later.
			EngineHost.RunFor(1f);
			Assert.Equal(1f, canvas.GetAlpha());
			Assert.Equal(Color.red, touch.textComponent.color);
			Assert.False(Help.activeSelf);
			EngineHost.RunFor(1f);
			Assert.True(Help.activeSelf);

			// This tap is taken: the help hides, the step moves to 2 and onContinue fires once,
			// and 1.1 s later the text has faded out and been deactivated.
			Tap();
			Assert.False(Help.activeSelf);
			Assert.Equal(2, StepController.Instance.Step);
			Assert.Equal(1, continued);
			EngineHost.RunFor(1.1f);
			Assert.Equal(0f, canvas.GetAlpha());
			Assert.False(line.gameObject.activeSelf);
		}

		[Fact]
		public void TextsBlockSkipOrRestartAsSet()
		{
			StepBehaviour_Text skippable = null, restarting = null;
			StartChapter(4, root =>
			{
				AddTouchToContinue(root);
				Line(root, 1, "Plain");
				skippable = Line(root, 2, "Skippable");
				skippable.blockingText = skippable.skippable = true;
				restarting = Line(root, 3, "Restarting");
				restarting.blockingText = restarting.restartAfterBlocking = true;
			});
			var steps = StepController.Instance;

			// A plain text takes no tap.
			EngineHost.RunFor(2.5f);
			Tap();
			Assert.Equal(1, steps.Step);

			// A skippable one takes it at once and shows itself whole.
			steps.NextStep();
			Tap();
			Assert.Equal(3, steps.Step);

			// The restarting text holds step 3 against the tap. The transition then sends the
			// chapter back to step 1 with that text hidden.
			EngineHost.RunFor(1.1f);
			Tap();
			Assert.Equal(3, steps.Step);
			GameHost.PlayTransition();
			Assert.Equal(1, steps.Step);
			Assert.False(restarting.gameObject.activeSelf);
		}

		[Fact]
		public void TouchContinuesAStepOrTheInterlude()
		{
			StepBehaviour_NextStepOnTouch onTouch = null;
			AnimationEvent_TouchToContinueInterlude interlude = null;
			StartChapter(3, root =>
			{
				AddTouchToContinue(root);
				onTouch = OnStep<StepBehaviour_NextStepOnTouch>(root, 2);
				interlude = Make<Animator>("InterludeClip", root).gameObject.AddComponent<AnimationEvent_TouchToContinueInterlude>();
				interlude.textComponent = Make<Text>("Title", interlude.transform);
			});

			// Step 2 wakes the next-step-on-touch behaviour, whose help shows in its touchColor
			// and whose tap moves on to step 3.
			StepController.Instance.NextStep();
			EngineHost.RunFor(1.1f);
			Assert.True(Help.activeSelf);
			Assert.Equal(onTouch.touchColor, touch.textComponent.color);
			Tap();
			Assert.Equal(3, StepController.Instance.Step);

			// These messages stand in for the interlude clip's animation events. Once both have
			// arrived, a tap sets the animator's "continue" bool.
			interlude.SendMessage("CanContinueInterlude");
			interlude.SendMessage("CanContinueInterlude_Help");
			Tap();
			Assert.True(interlude.GetComponent<Animator>().GetBool("continue"));
		}

		// A chapter quitted while a tap is awaited drops the help still to come.
		[Fact]
		public void QuittingTheChapterDropsTheAwaitedTapsHelp()
		{
			StartChapter(3, root =>
			{
				AddTouchToContinue(root);
				Line(root, 1, "Plain").blockingText = true;
			});
			EngineHost.RunFor(1f);
			SceneController.Instance.Skip();
			// The two waits add up to 2.5 s, past the two seconds after which the help shows up in
			// J09.
			EngineHost.RunFor(1.5f);
			Assert.False(Help.activeSelf);
		}
	}
}
