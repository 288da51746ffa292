/*
 * Drives step-bound fades through a chapter and checks the alpha, light intensity, audio and
 * activation they leave at chosen times. Each test builds its objects in the callback passed to
 * StartChapter and captures them in locals. It then advances with StepController.Instance.NextStep
 * and EngineHost time, so every assertion reads a fade at a known point. One test follows a single
 * fade in and out over consecutive steps; the other gives several fades different content and
 * extra controllers.
 */
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class FadeTests : GameTestBase
	{
		[Fact]
		public void J08_FadeInOnItsStepThenOutAndOff()
		{
			StepBehaviour_Fade title = null;
			Light glow = null;
			StepBehaviour_Fade completed = null;
			StartChapter(4, root =>
			{
				// Bound to step 2, the title stays inactive with alpha 0 until NextStep reaches
				// that step.
				title = OnStep<StepBehaviour_Fade>(root, 2, "Title");
				title.gameObject.AddComponent<CanvasRenderer>();
				// With manageLights set, the child light follows the fade: 2 at full fade-in, 0
				// once faded out.
				title.manageLights = true;
				glow = Make<Light>("Glow", title.transform);
				glow.intensity = 2f;
				title.onFadeOutComplete += fade => completed = fade;
			});
			var canvas = title.GetComponent<CanvasRenderer>();
			Assert.False(title.gameObject.activeSelf);
			Assert.Equal(0f, canvas.GetAlpha());

			StepController.Instance.NextStep();
			Assert.True(title.gameObject.activeSelf);
			EngineHost.RunFor(2.9f);
			Assert.InRange(canvas.GetAlpha(), 0.1f, 0.9f);
			// At 2.9 s the fade is only partway; 1.2 s more, 4.1 s in all, it has finished and the
			// alpha is exactly 1.
			EngineHost.RunFor(1.2f);
			Assert.Equal(1f, canvas.GetAlpha());
			Assert.Equal(2f, glow.intensity);

			StepController.Instance.NextStep();
			// Half a second into the fade-out the alpha is near 0.5 and the object still active;
			// by 1.1 s it is 0, the light is at 0 and the object is deactivated.
			EngineHost.RunFor(0.5f);
			Assert.True(title.gameObject.activeSelf);
			Assert.InRange(canvas.GetAlpha(), 0.4f, 0.6f);
			EngineHost.RunFor(0.6f);
			Assert.Equal(0f, canvas.GetAlpha());
			Assert.Equal(0f, glow.intensity);
			Assert.False(title.gameObject.activeSelf);
			Assert.Same(title, completed);
		}

		[Fact]
		public void FadeControllerFollowsWhatTheObjectHolds()
		{
			StepBehaviour_Fade voice = null, caption = null, tree = null, rock = null, door = null;
			MeshRenderer overlay = null;
			SpriteRenderer doorPart = null;
			ControlPitchAccordinglyToRotation pitch = null;
			StartChapter(3, root =>
			{
				var background = Make<MeshRenderer>("Background", root);
				background.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
				background.gameObject.AddComponent<Background>();
				// The global controller's overlay stays enabled and opaque while step 1's fades
				// wait, and is disabled once they have run.
				var global = Make<GlobalObjectFadeController>("GlobalFade", root);
				overlay = Make<MeshRenderer>("Overlay", global.transform);
				global.backgroundRenderer = overlay;

				voice = OnStep<StepBehaviour_Fade>(root, 1, "Voice");
				voice.gameObject.AddComponent<AudioSource>().volume = 0.8f;
				caption = OnStep<StepBehaviour_Fade>(root, 1, "Caption");
				caption.gameObject.AddComponent<CanvasRenderer>();
				tree = OnStep<StepBehaviour_Fade>(root, 1, "Tree");
				tree.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
				tree.gameObject.AddComponent<LocalObjectRendererFadeController>();
				rock = OnStep<StepBehaviour_Fade>(root, 1, "Rock");

				door = OnStep<StepBehaviour_Fade>(root, 1, "Door");
				// With this flag the door fades only through the two controllers added to
				// additionalFadeControllers: the part's sprite alpha and the creak's pitch floor.
				door.onlyUseAdditionalFadeControllers = true;
				doorPart = Make<SpriteRenderer>("Part", door.transform);
				var doorFade = door.gameObject.AddComponent<DoorFadeController>();
				doorFade.doorPartAlphas = new[] { doorPart.gameObject.AddComponent<DoorPartAlpha>() };
				pitch = Make<ControlPitchAccordinglyToRotation>("Creak", root);
				pitch.observedTransform = door.transform;
				pitch.controlledAudioSource = pitch.gameObject.AddComponent<AudioSource>();
				var pitchFade = door.gameObject.AddComponent<ControlPitchFader>();
				pitchFade.pitchController = pitch;
				door.additionalFadeControllers.Add(doorFade);
				door.additionalFadeControllers.Add(pitchFade);
			});
			var source = voice.GetComponent<AudioSource>();
			var tint = tree.GetComponent<MeshRenderer>().material;

			// Step 1 has come; each fade waits for its 2 s delay.
			EngineHost.Frame();
			Assert.False(source.enabled);
			Assert.Equal(0f, caption.GetComponent<CanvasRenderer>().GetAlpha());
			// No controller was added to the caption; the fade has supplied a
			// CanvasRendererFadeController by the first frame.
			Assert.NotNull(caption.GetComponent<CanvasRendererFadeController>());
			Assert.Equal(0f, tint.color.a);
			Assert.True(overlay.enabled);
			Assert.Equal(1f, overlay.material.color.a);
			Assert.Equal(0f, doorPart.color.a);
			Assert.Equal(0.5f, pitch.pitchMin);

			// 4.1 s covers the 2 s delay and the fade-in; the pitch floor goes from 0.5 to 1.
			EngineHost.RunFor(4.1f);
			Assert.True(source.enabled);
			Assert.Equal(0.8f, source.volume, 4);
			Assert.Equal(1f, caption.GetComponent<CanvasRenderer>().GetAlpha());
			Assert.Equal(1f, tint.color.a);
			Assert.False(overlay.enabled);
			Assert.Equal(1f, doorPart.color.a);
			Assert.Equal(1f, pitch.pitchMin);

			// Forced out while its step lasts: it stays on, silent, and keeps its own fade-out settings.
			voice.ForceFadeOut(0.5f, 0f);
			// 0.6 s covers the 0.5 s forced fade.
			EngineHost.RunFor(0.6f);
			Assert.False(source.enabled);
			Assert.True(voice.gameObject.activeSelf);
			Assert.Equal(1f, voice.fadeOut.duration);
		}
	}
}
