/*
 * Builds a tree scene with a cut controller, a strike controller, notch visuals, six apple sets
 * and three axe sounds, then drives taps and the strike clip's events by hand. In these tests a
 * tap sets the animator's "Strike" trigger, and another tap does nothing until
 * OnCanLaunchStrikeAgain arrives. Each OnStrikeHit deepens the notch, shakes the leaves, moves to
 * the next apple set and plays the next axe sound on one more AudioSource. The fifth hit ends the
 * cut, and later hits change nothing. The errors log from LoggedErrorsTestBase has to stay empty.
 */
using System.Linq;
using selsavio;
using UniAudio;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	// J31: chopping a tree. A tap on the tree swings the axe; the clip's events hit (OnStrikeHit) and free the axe (OnCanLaunchStrikeAgain).
	public class TreeTests : LoggedErrorsTestBase
	{
		CutController cut;
		DestroyingTheTrees_Strike strike;
		CutVisualPart topCut;
		AudioClip[] clips;
		AudioManager audio;

		void Build()
		{
			// Tap presses at 400,300, the centre of this screen, where the tree button's collider
			// lies.
			EngineHost.SetScreen(800, 600, 160);
			MakeMainCamera();
			audio = Make<AudioManager>("Audio");

			var tree = new GameObject("Tree");
			// The tree stays inactive while its references are wired and is activated at the end,
			// so its components start with everything set.
			tree.SetActive(false);
			cut = Make<CutController>("Cut", tree.transform);
			cut.treeAnimator = tree.AddComponent<Animator>();
			cut.leafAnimator = Make<Animator>("Leaves", tree.transform);
			cut.sceneAnimator = Make<Animator>("Scene", tree.transform);
			// The sounds go round: the fourth hit plays Axe1 again and the fifth plays Axe2.
			clips = new[] { "Axe1", "Axe2", "Axe3" }.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray();
			cut.axeSounds = clips.Select(c => new CutController.AxeSound { audioClip = c }).ToList();

			// Apples on the tree: one look a cut; the last ones drop an apple thrown sideways.
			cut.applesActivator = Make<ActivationSelector>("Apples", tree.transform);
			// Sets 0 to 5. Set 0 shows at the start, each hit moves one set on, and the fifth hit
			// shows set 5.
			for (int i = 0; i <= 5; ++i)
			{
				var apples = new GameObject("Apples" + i);
				apples.transform.SetParent(cut.applesActivator.transform, false);
				var apple = Make<DestroyingTheTrees_Apple>("Apple", apples.transform);
				apple.gameObject.AddComponent<Rigidbody2D>();
				// J31 checks that a speed of 2 at an angle of 90 gives a velocity of (2, 0) with a
				// spin of 30.
				apple.startVelocity = 2f;
				apple.startVelocityAngle = 90f;
				apple.startAngularVelocity = 30f;
			}

			// The notch: its depth moves, its opening is a strip segment.
			var notch = Make<CutVisualController>("Notch", tree.transform);
			topCut = Make<CutVisualPart>("Top", notch.transform);
			topCut.cutDepthTransform = new GameObject("Depth").transform;
			topCut.cutDepthTransform.SetParent(topCut.transform, false);
			// The first hit puts the depth a fifth of the way from -0.405 to this 0.5, at -0.405 +
			// 0.905 × 0.2 = -0.224, and the fifth hit reaches 0.5.
			topCut.cutDepthPositionMax = 0.5f;
			topCut.cutOpeningSegment = Make<ProceduralMesh_Strip_Segment>("Opening", topCut.transform);
			topCut.cutOpeningSegment.gameObject.AddComponent<MeshFilter>();
			notch.topCut = topCut;
			cut.cutVisualController = notch;

			strike = Make<DestroyingTheTrees_Strike>("Woodcutter", tree.transform);
			strike.animator = strike.gameObject.AddComponent<Animator>();
			strike.cutController = cut;
			strike.button = Make<gkButton>("TreeButton", tree.transform);
			strike.button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 6);
			cut.strikeController = strike;
			tree.SetActive(true);
			EngineHost.Frame();
		}

		void Tap()
		{
			var center = new Vector2(400, 300);
			EngineHost.SetTouches(new Touch { fingerId = 1, position = center, phase = TouchPhase.Began });
			EngineHost.Frame();
			EngineHost.SetTouches(new Touch { fingerId = 1, position = center, phase = TouchPhase.Ended });
			EngineHost.Frame();
			// Clearing the touches means no finger is still down on the following frames.
			EngineHost.SetTouches();
		}

		// Plays the strike clip as the animator would once triggered: the hit, then the axe is free again.
		void PlayStrike()
		{
			Assert.True(strike.animator.GetBool("Strike"));
			// Clearing the trigger lets the next call's assert see only a fresh one.
			strike.animator.ResetTrigger("Strike");
			strike.SendMessage("OnStrikeHit");
			strike.SendMessage("OnCanLaunchStrikeAgain");
		}

		static float OpeningTop(CutVisualPart part)
		{
			return part.cutOpeningSegment.GetComponent<MeshFilter>().sharedMesh.vertices.Max(v => v.y);
		}

		[Fact]
		public void J31_StrikeCutsTheNotchShakesTheLeavesAndDropsApples()
		{
			Build();
			Assert.True(cut.applesActivator.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(cut.applesActivator.transform.GetChild(1).gameObject.activeSelf);

			Tap();
			Assert.True(strike.animator.GetBool("Strike"));
			strike.animator.ResetTrigger("Strike");
			// While the strike is under way, a second tap sets no trigger.
			Tap();
			Assert.False(strike.animator.GetBool("Strike"));

			strike.SendMessage("OnStrikeHit");
			Assert.Equal(-0.405f + 0.905f * 0.2f, topCut.cutDepthTransform.localPosition.x, 4);
			Assert.Equal(0.01f, OpeningTop(topCut), 4);
			Assert.True(cut.leafAnimator.GetBool("Shake"));
			Assert.Equal(clips[0], audio.GetComponent<AudioSource>().clip);
			Assert.True(audio.GetComponent<AudioSource>().isPlaying);
			// The hit moves the apples from set 0 to set 1.
			var apples = cut.applesActivator.transform.GetChild(1);
			Assert.True(apples.gameObject.activeSelf);
			Assert.False(cut.applesActivator.transform.GetChild(0).gameObject.activeSelf);
			var body = apples.GetComponentInChildren<Rigidbody2D>();
			Assert.Equal(2f, body.velocity.x, 4);
			Assert.Equal(0f, body.velocity.y, 4);
			Assert.Equal(30f, body.angularVelocity);

			// Once the axe is freed, a tap strikes again.
			strike.SendMessage("OnCanLaunchStrikeAgain");
			Tap();
			Assert.True(strike.animator.GetBool("Strike"));
			Assert.Equal("", errors.ToString());
		}

		// The tree falls on the last of cutCount hits, not before; the axe sounds go round; later taps strike no more.
		[Fact]
		public void J31_TreeFallsOnTheLastCut()
		{
			Build();
			for (int i = 1; i <= 4; ++i)
			{
				Tap();
				PlayStrike();
				Assert.False(cut.End);
			}
			var sources = audio.GetComponents<AudioSource>();
			// Each hit adds one AudioSource, and the four clips show the sounds going round.
			Assert.Equal(new[] { clips[0], clips[1], clips[2], clips[0] }, sources.Select(s => s.clip));
			Assert.False(cut.sceneAnimator.GetBool("Fall"));

			Tap();
			PlayStrike();
			Assert.True(cut.End);
			Assert.Equal(0.5f, topCut.cutDepthTransform.localPosition.x, 4);
			Assert.True(cut.applesActivator.transform.GetChild(5).gameObject.activeSelf);
			Assert.Equal(clips[1], audio.GetComponents<AudioSource>()[4].clip);
			Assert.True(cut.sceneAnimator.GetBool("Fall"));
			// The tree's own Fall comes about six seconds after the scene's: it is still false at
			// 5.9 s and true at 6.1 s.
			EngineHost.RunFor(5.9f);
			Assert.False(cut.treeAnimator.GetBool("Fall"));
			EngineHost.RunFor(0.2f);
			Assert.True(cut.treeAnimator.GetBool("Fall"));

			// Once End is set, a tap strikes no more, and a stray hit leaves the apple set and the
			// source count as they were.
			Tap();
			Assert.False(strike.animator.GetBool("Strike"));
			strike.SendMessage("OnStrikeHit");
			Assert.Equal(5, cut.applesActivator.SelectedIndex);
			Assert.Equal(5, audio.GetComponents<AudioSource>().Length);
			Assert.Equal("", errors.ToString());
		}
	}
}
