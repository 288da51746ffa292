/*
 * Builds a chapter 3 puzzle in which a word carries an aerator, two weightless dust parts sit
 * either side below the origin and a text waits hidden. It then holds a finger on one letter and
 * checks what follows: the blades turn, the dust is blown outward and fades, and the steps advance
 * as the dust goes while the text fades in.
 */
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class CleaningTests : GameTestBase
	{
		[Fact]
		public void J34_HoldingALetterSpinsTheAeratorWhichBlowsTheDustAway()
		{
			Aerator aerator = null;
			PartToCleanByAerator[] dust = new PartToCleanByAerator[2];
			CanvasGroup text = null;
			var steps = StartPuzzleChapter(3, root =>
			{
				var word = MakeWord(root, new Vector2(0f, -3f), 3);
				aerator = word.gameObject.AddComponent<Aerator>();
				aerator.smoothTime = 0.1f;
				aerator.blowStrength = 10f;
				aerator.rotationPivot = new GameObject("Blades").transform;
				aerator.aeratorSound.audioSource = word.gameObject.AddComponent<AudioSource>();
				var manager = Make<PartToCleanByAeratorManager>("Cleaning", root);
				manager.aerator = aerator;
				manager.partParameters.startLife = 2f;
				manager.partParameters.disapearStartLife = 1f;
				manager.partParameters.boundsCollider = Box<BoxCollider2D>("Bounds", root, Vector2.zero, new Vector2(6f, 6f));
				for (int i = 0; i < 2; ++i)
				{
					// Dust0 starts at x = -1 and Dust1 at x = 1 (i * 2 - 1), both at y = -2. Zero
					// gravity leaves the blowing as their only push.
					dust[i] = Box<PartToCleanByAerator>("Dust" + i, root, new Vector2(i * 2f - 1f, -2f), new Vector2(0.3f, 0.3f));
					dust[i].gameObject.AddComponent<SpriteRenderer>();
					dust[i].gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
				}
				var appear = Make<TextAppearDuringCleaning>("Text", root);
				text = appear.canvasGroup = appear.gameObject.AddComponent<CanvasGroup>();
				appear.fadeIn = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
				// The word is switched on last, once the aerator and all its fields are in place.
				word.gameObject.SetActive(true);
			});
			// With no finger down, the blades stay at 0 degrees and the text stays transparent.
			EngineHost.RunFor(0.5f);
			Assert.Equal(0f, aerator.rotationPivot.eulerAngles.z);
			Assert.Equal(0f, text.alpha);

			var letter = aerator.LetterCluster.LettersToAssemble[0].transform.position;
			Touch(TouchPhase.Began, letter);
			Touch(TouchPhase.Stationary, letter);
			EngineHost.RunFor(0.5f);
			Assert.NotEqual(0f, aerator.rotationPivot.eulerAngles.z);
			// Each part has moved past its start, away from the other, so the push runs outward
			// from x = 0.
			Assert.True(dust[0].transform.position.x < -1f && dust[1].transform.position.x > 1f);
			Assert.True(dust[0].GetComponent<SpriteRenderer>().color.a < 1f);
			Assert.Equal(1, steps.Step);

			// The finger is still held; three more seconds end both dust parts and bring the text
			// fully in.
			EngineHost.RunFor(3f);
			Assert.False(dust[0].gameObject.activeSelf || dust[1].gameObject.activeSelf);
			Assert.Equal(2, steps.Step);
			Assert.Equal(1f, text.alpha);
			Touch(TouchPhase.Ended, letter);
		}
	}
}
