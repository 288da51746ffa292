using System;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class HintTests : GameTestBase
	{
		static readonly Color LetterColor = new Color(0.2f, 0.4f, 0.6f, 1f);

		Button button;
		LetterCluster word;
		Letter placed, misplaced;
		Text keyword;
		TextHint_TextController textHint, laterHint;
		Renderer shadow;

		// The chapter's common objects, the hint managers and the hint button (its cooldown lasts 3 s whenever it is pressed).
		void MakeCommonAndHintObjects()
		{
			var managers = MakeCommonObjects();
			managers.AddComponent<LaunchHintButtonManager>().cooldownByAssemblingElapsedTime = new AnimationCurve(new Keyframe(0f, 3f));
			managers.AddComponent<HintKeyword_Manager>();
			managers.AddComponent<Mastermind_Manager>();
			managers.AddComponent<TextHint_Manager>();

			var touch = new GameObject("TouchToContinue");
			touch.SetActive(false);
			touch.AddComponent<TouchToContinueController>().touchCanvasAnimator = Make<Animator>("TouchCanvas", touch.transform);
			touch.SetActive(true);

			var hint = new GameObject("HintButton");
			hint.SetActive(false);
			button = hint.AddComponent<Button>();
			hint.AddComponent<LaunchHintButton_Action>();
			var cooldown = hint.AddComponent<LaunchHintButton_Cooldown>();
			cooldown.button = button;
			cooldown.mask = new GameObject("Mask").AddComponent<RectTransform>();
			cooldown.masked = new GameObject("Icon").AddComponent<RectTransform>();
			cooldown.masked.sizeDelta = new Vector2(100f, 100f);
			hint.AddComponent<LaunchHintButton_Activation>();
			hint.SetActive(true);
		}

		// A chapter of two steps whose word is assembled at step 1: one letter lies where the word is assembled, the other
		// away from it. The keyword text and the text hint belong to step 1.
		void StartChapter(bool withKeyword = true, Action<Transform> more = null)
		{
			MakeCommonAndHintObjects();
			ChapterScene.StartChapter(2, root =>
			{
				word = Make<LetterCluster>("Word", root);
				placed = MakeLetter("Placed", Vector3.zero);
				misplaced = MakeLetter("Misplaced", new Vector3(3f, 0f, 0f));
				if (withKeyword)
				{
					keyword = Make<Text>("Keyword", root);
					keyword.text = "Find the [key] under the [mat]";
					var asset = ScriptableObject.CreateInstance<HintKeywordColorAsset>();
					asset.color = Color.red;
					keyword.gameObject.AddComponent<HintKeyword_TextController>().specificProperties.colorAsset = asset;
				}
				// The misplaced letter's shadow, drawn by its own renderer.
				var shadowObject = new GameObject("Shadow");
				shadowObject.transform.SetParent(root, false);
				shadow = MakeRenderer(shadowObject);
				shadowObject.AddComponent<LetterMastermind_ExternRendererlController>().parentLetter = misplaced;
				textHint = MakeTextHint(root, 1);
				laterHint = MakeTextHint(root, 2);
				if (more != null)
					more(root);
			});
		}

		// A letter counts as placed near its word's barycentre, which stays at the origin until a letter is released.
		Letter MakeLetter(string name, Vector3 position, LetterCluster cluster = null)
		{
			var go = new GameObject(name);
			go.transform.SetParent((cluster ?? word).transform, false);
			go.transform.position = position;
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
			MakeRenderer(go);
			return go.AddComponent<Letter>();
		}

		static Renderer MakeRenderer(GameObject go)
		{
			var material = new Material(Shader.Find("Sprites/Default")) { color = LetterColor };
			var renderer = go.AddComponent<SpriteRenderer>();
			renderer.sharedMaterial = material;
			return renderer;
		}

		static TextHint_TextController MakeTextHint(Transform root, int step)
		{
			var go = new GameObject("TextHint" + step);
			go.transform.SetParent(root, false);
			go.AddComponent<CanvasRenderer>();
			go.AddComponent<Text>().text = "Look under things";
			var hint = go.AddComponent<TextHint_TextController>();
			return Set(hint, "step", step);
		}

		// What the event system does on a tap: a shown, interactable button is clicked.
		static bool Press(Button button)
		{
			if (!button.isActiveAndEnabled || !button.IsInteractable())
				return false;
			button.onClick.Invoke();
			return true;
		}

		static Color ColorOf(Component c) { return c.GetComponent<Renderer>().material.color; }

		static float Alpha(Component c) { return c.GetComponent<CanvasRenderer>().GetAlpha(); }

		const string KeywordText = "Find the <color=#{0}>key</color> under the <color=#{0}>mat</color>";

		[Fact]
		public void J15_HintButtonShowsWhileAWordIsAssembledAndEscalates()
		{
			StartChapter();
			Assert.Equal(1, StepController.Instance.Step);
			Assert.True(button.gameObject.activeSelf);
			var group = button.GetComponent<CanvasGroup>();
			EngineHost.RunFor(4.1f);
			Assert.Equal(1f, group.alpha);

			Assert.Equal(string.Format(KeywordText, "FFFFFFFF"), keyword.text);
			Assert.True(Press(button));
			Assert.False(button.interactable);
			EngineHost.RunFor(0.5f);
			Assert.Equal(string.Format(KeywordText, "FF0000FF"), keyword.text);
			Assert.False(Press(button));
			Assert.Equal(LetterColor, ColorOf(misplaced));
			EngineHost.RunFor(2.6f);

			Assert.True(Press(button));
			EngineHost.RunFor(0.5f);
			Assert.NotEqual(LetterColor, ColorOf(misplaced));
			Assert.False(textHint.gameObject.activeSelf);
			EngineHost.RunFor(2.6f);

			Assert.True(Press(button));
			EngineHost.RunFor(2f);
			Assert.True(textHint.gameObject.activeSelf);
			Assert.Equal(1f, Alpha(textHint));

			Drag(misplaced.transform.position, Vector3.zero, false);
			Assert.True(word.IsObjectAssembled);
			EngineHost.RunFor(1.5f);
			Assert.False(button.gameObject.activeSelf);
		}

		[Fact]
		public void J16_KeywordHintColoursTheBracketedWordsTowardsItsColour()
		{
			StartChapter();
			Assert.Equal(string.Format(KeywordText, "FFFFFFFF"), keyword.text);
			HintKeyword_Manager.Instance.Launch();
			EngineHost.RunFor(0.12f);
			Assert.DoesNotContain("FFFFFFFF", keyword.text);
			Assert.DoesNotContain("FF0000FF", keyword.text);
			EngineHost.RunFor(0.2f);
			Assert.Equal(string.Format(KeywordText, "FF0000FF"), keyword.text);
			// There, the transition is over and leaves the text to others.
			keyword.text = "Found";
			EngineHost.Frame();
			Assert.Equal("Found", keyword.text);
		}

		[Fact]
		public void J17_MastermindFlashesMisplacedLettersAndTextHintFadesIn()
		{
			StartChapter();
			var shared = misplaced.GetComponent<Renderer>().sharedMaterial;
			Mastermind_Manager.Instance.Launch();
			EngineHost.RunFor(0.3f);
			Assert.Equal(Color.red, ColorOf(misplaced));
			Assert.Equal(Color.red, ColorOf(shadow));
			Assert.Equal(LetterColor, ColorOf(placed));
			Mastermind_Manager.Instance.Stop();
			EngineHost.RunFor(0.3f);
			Assert.Same(shared, misplaced.GetComponent<Renderer>().sharedMaterial);
			Assert.Equal(LetterColor, ColorOf(misplaced));
			Assert.Equal(LetterColor, ColorOf(shadow));

			Assert.False(textHint.gameObject.activeSelf);
			TextHint_Manager.Instance.Launch();
			EngineHost.RunFor(0.5f);
			Assert.True(textHint.gameObject.activeSelf);
			Assert.InRange(Alpha(textHint), 0.01f, 0.99f);
			EngineHost.RunFor(0.6f);
			Assert.Equal(1f, Alpha(textHint));
			Assert.False(laterHint.gameObject.activeSelf);
			// Destroyed, the text hint no longer listens for hints.
			UnityEngine.Object.Destroy(textHint.gameObject);
			EngineHost.Frame();
			Assert.Null(TextHint_Manager.onTextHint_Begin);

			// Flashing again when the chapter assembles the word: the flash ends with the word, before the button goes.
			Mastermind_Manager.Instance.Launch();
			EngineHost.RunFor(0.3f);
			Assert.Equal(Color.red, ColorOf(shadow));
			word.assembleTransition.letterMovement.duration = 0.2f;
			StepController.Instance.NextStep();
			EngineHost.RunFor(0.6f);
			Assert.Equal(LetterColor, ColorOf(misplaced));
			Assert.Equal(LetterColor, ColorOf(shadow));
		}

		// Keyword is skipped when no text listens; the hints end on TextHint, which each later press launches again.
		[Fact]
		public void HintEscalationSkipsKeywordWithoutListenerAndStaysOnTextHint()
		{
			StartChapter(false);
			Assert.True(Press(button));
			EngineHost.RunFor(0.3f);
			Assert.Equal(Color.red, ColorOf(misplaced));
			Assert.False(textHint.gameObject.activeSelf);
			EngineHost.RunFor(3f);
			Assert.True(Press(button));
			EngineHost.RunFor(1.1f);
			Assert.Equal(1f, Alpha(textHint));
			EngineHost.RunFor(2f);
			Assert.True(Press(button));
			EngineHost.RunFor(0.3f);
			Assert.Equal(Color.red, ColorOf(misplaced));
			Assert.True(textHint.gameObject.activeSelf);
		}

		// The cooldown follows the curve at the time spent on the word; the mask uncovers the button as it passes.
		[Fact]
		public void CooldownLengthFollowsTheTimeSpentAssembling()
		{
			StartChapter();
			LaunchHintButtonManager.Instance.cooldownByAssemblingElapsedTime = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(10f, 5f));
			var cooldown = button.GetComponent<LaunchHintButton_Cooldown>();
			Assert.True(Press(button));
			EngineHost.RunFor(0.5f);
			Assert.False(button.interactable);
			Assert.InRange(cooldown.mask.offsetMax.y, -60f, -40f);
			EngineHost.RunFor(0.6f);
			Assert.True(button.interactable);
			Assert.Equal(0f, cooldown.mask.offsetMax.y);

			EngineHost.RunFor(9f);
			Assert.True(Press(button));
			EngineHost.RunFor(4.8f);
			Assert.False(button.interactable);
			EngineHost.RunFor(0.3f);
			Assert.True(button.interactable);
		}

		// A letter dragged while the misplaced letters flash ends the hint.
		[Fact]
		public void MastermindEndsWhenALetterIsDragged()
		{
			StartChapter();
			Mastermind_Manager.Instance.Launch();
			EngineHost.RunFor(0.3f);
			Assert.Equal(Color.red, ColorOf(misplaced));
			Drag(misplaced.transform.position, new Vector3(2f, 1f, 0f), false);
			Assert.False(word.IsObjectAssembled);
			EngineHost.RunFor(0.3f);
			Assert.Equal(LetterColor, ColorOf(misplaced));
			Assert.Equal(LetterColor, ColorOf(shadow));
		}

		// A word assembled quickly, followed at once by the next word: the button fading out for the first one shows again.
		[Fact]
		public void HintButtonStaysForTheNextWord()
		{
			StartChapter(true, root =>
			{
				word.assembleTransition.letterMovement.duration = 0.2f;
				var next = Make<LetterCluster>("NextWord", root);
				next.stepAtWhichToAssemble = 2;
				MakeLetter("A", new Vector3(0f, 3f, 0f), next);
				MakeLetter("B", new Vector3(3f, 3f, 0f), next);
			});
			Drag(misplaced.transform.position, Vector3.zero, false);
			EngineHost.RunFor(0.5f);
			Assert.Equal(2, StepController.Instance.Step);
			EngineHost.RunFor(5f);
			Assert.True(button.gameObject.activeSelf);
			Assert.Equal(1f, button.GetComponent<CanvasGroup>().alpha);
		}
	}
}
