/*
 * Checks the main menu's shelf of books, the buttons that move between menu, stories, chapters and
 * intro, and the in-game and demo restart menus. BuildShelf makes the books with their chapter
 * lists as a scene holds them. ShelfInMenu and InGameMenuInChapters hook SceneManager.sceneLoaded
 * so that fresh objects are built each time the menu or the chapters' common scene loads, and they
 * hand these back through a holder whose fields each load replaces. Tests set save data through
 * GameSave and boot through GameHost. They click UI buttons through onClick and press touch
 * buttons with the simulated mouse, then run transitions, interludes and frames before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using PaperPlaneTools;
using Player;
using selsavio;
using UniAudio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class MenuTests : GameTestBase
	{
		// The default chapter scenes plus a one-chapter story 3.
		static readonly string[] Scenes = GameHost.ChapterScenes.Concat(new[] { "[14]Sea_Shore" }).ToArray();

		/// <summary>
		/// Puts the handler on the same object as a UI Button, which Click later finds with
		/// GetComponent.
		/// </summary>
		static T UIButton<T>(string name, Transform parent = null) where T : Component
		{
			return Make<Button>(name, parent).gameObject.AddComponent<T>();
		}

		static void Click(Component handler)
		{
			// Invokes onClick directly, without any pointer event, so only the Button's own
			// listeners run.
			handler.GetComponent<Button>().onClick.Invoke();
		}

		// A touch button on an overlay canvas: its rect (100 x 100) is in screen space around the given point.
		static gkButton TouchButton(string name, Vector2 at, Transform parent = null)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			var rect = go.AddComponent<RectTransform>();
			// The position is in screen pixels; Press reads it back as the mouse position.
			rect.position = at;
			go.AddComponent<gkTouchZone_RectTransform>().rectTransform = rect;
			return go.AddComponent<gkButton>();
		}

		/// <summary>
		/// The mouse goes down on the button for one frame and up on the next, so the press and the
		/// release each fall in a frame of their own.
		/// </summary>
		static void Press(gkButton button)
		{
			var at = (Vector2)button.transform.position;
			EngineHost.SetMouse(at, true);
			EngineHost.Frame();
			EngineHost.SetMouse(at, false);
			EngineHost.Frame();
		}

		/// <summary>
		/// sizeDelta gives the size here because a new RectTransform's anchors both sit at its
		/// parent's centre.
		/// </summary>
		static RectTransform Rect(string name, Transform parent, Vector2 pivot, Vector2 position, Vector2 size)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			var rect = go.AddComponent<RectTransform>();
			rect.pivot = pivot;
			rect.localPosition = position;
			rect.sizeDelta = size;
			return rect;
		}

		/// <summary>
		/// One child per index, named name0, name1 and so on, for the selector to switch between.
		/// </summary>
		static ActivationSelector Selector(string name, Transform parent, int children)
		{
			var selector = Make<ActivationSelector>(name, parent);
			for (int i = 0; i < children; ++i)
				new GameObject(name + i).transform.SetParent(selector.transform, false);
			return selector;
		}

		/// <summary>
		/// Handles to one built shelf; BuildShelf fills it, and ShelfInMenu overwrites it on each
		/// menu load.
		/// </summary>
		class Shelf
		{
			public GameObject root;
			public BookCompletionManager completion;
			public BookScrollViewController scroll;
			public gkButton cancel;
			public List<Book> books = new List<Book>();
		}

		// The main menu's shelf as a scene holds it: the managers on the root, then one book a story from story 2, each with
		// its open/close parts and its chapter list (items 40 high, under a top padding of 10).
		static Shelf BuildShelf(params int[] chapterCounts)
		{
			var shelf = new Shelf { root = new GameObject("Shelf") };
			// Built inactive so that no component starts before all its references are set.
			shelf.root.SetActive(false);
			shelf.completion = shelf.root.AddComponent<BookCompletionManager>();
			var openManager = shelf.root.AddComponent<BookOpenControllerManager>();
			// One cancel button serves both the open manager and every book's open controller.
			shelf.cancel = openManager.cancelButton = TouchButton("Cancel", new Vector2(50, 50), shelf.root.transform);
			// The background selector gets one child per book.
			shelf.completion.selector = Selector("Background", shelf.root.transform, chapterCounts.Length);
			shelf.scroll = Make<BookScrollViewController>("Scroll", shelf.root.transform);
			shelf.scroll.scrollRect = shelf.scroll.gameObject.AddComponent<ScrollRect>();
			// Starts at the top; the first test expects finishing a story to move it to the
			// bottom, 0.
			shelf.scroll.scrollRect.verticalNormalizedPosition = 1f;
			shelf.scroll.canvasGroup = shelf.scroll.gameObject.AddComponent<CanvasGroup>();
			shelf.completion.bookScrollViewController = shelf.scroll;
			shelf.completion.books = shelf.books;
			for (int b = 0; b < chapterCounts.Length; ++b)
			{
				// The book at b holds story b + 2, so books[0] is story 2.
				var book = Make<Book>("Book" + (b + 2), shelf.scroll.transform);
				book.storyIndex = b + 2;
				var open = book.gameObject.AddComponent<BookOpenController>();
				open.openSound = SoundAsset("clip");
				open.closeSound = SoundAsset("clip");
				open.cancelButton = shelf.cancel;
				book.completionController = Make<Animator>("Cover", book.transform).gameObject.AddComponent<BookCompletionController>();
				book.completionController.completionSound = SoundAsset("clip");
				book.discoveringController = Make<Animator>("New", book.transform).gameObject.AddComponent<BookDiscoveringController>();
				book.discoveringController.discoveringSound = SoundAsset("clip");
				UIButton<ToggleOpenBookButton>("Touch", book.transform).bookOpenController = open;
				var hint = Make<TouchBookHint>("Hint", book.transform);
				hint.bookOpenController = open;
				hint.textComponent = hint.gameObject.AddComponent<Text>();

				// The panel and its content hang from their top edge (pivot y 1) and start 0 high;
				// ChaptersOpenController sets the panel's minimum height from openPercent.
				var panel = Rect("Chapters", book.transform, new Vector2(0.5f, 1f), Vector2.zero, new Vector2(100, 0));
				panel.gameObject.AddComponent<StoryIndexComponent>().storyIndex = b + 2;
				var chapters = panel.gameObject.AddComponent<ChaptersOpenController>();
				chapters.layoutElement = panel.gameObject.AddComponent<LayoutElement>();
				var animation = panel.gameObject.AddComponent<OpenChaptersAccordingToBookState>();
				animation.bookOpenController = open;
				animation.animator = panel.gameObject.AddComponent<Animator>();
				chapters.content = Rect("Content", panel, new Vector2(0.5f, 1f), Vector2.zero, new Vector2(100, 0));
				var grid = chapters.content.gameObject.AddComponent<GridLayoutGroup>();
				// With 10 above, 10 below and items 40 high, three shown chapters give 10 + 3 x 40
				// + 10 = 140, two give 100 and none give 20, as the chapters test expects.
				grid.padding.top = grid.padding.bottom = 10;
				for (int c = 0; c < chapterCounts[b]; ++c)
				{
					// Item c is centred at y -30 - 40c, so it spans -10 - 40c to -50 - 40c; item 0
					// runs from -10 to -50, just under the top padding.
					var item = Rect("Chapter" + c, chapters.content, new Vector2(0.5f, 0.5f), new Vector2(0, -30 - 40 * c), new Vector2(100, 40));
					item.gameObject.AddComponent<ChapterItem>().completionSelector = Selector("Mark", item, 2);
					var title = Make<BookChapterTitle>("Title", item);
					title.bookChapterItem = item;
					title.textComponent = title.gameObject.AddComponent<Text>();
					UIButton<LaunchChapterButton>("Play", item).itemRoot = item;
				}
				shelf.books.Add(book);
			}
			return shelf;
		}

		// The shelf goes into the main menu scene each time that scene loads; the menu's sounds play through the AudioManager.
		static Shelf ShelfInMenu(params int[] chapterCounts)
		{
			Make<AudioManager>("Audio");
			var holder = new Shelf();
			// Each load of the menu scene builds a new shelf and overwrites the holder's fields,
			// so the holder the test keeps always reaches the latest shelf. Loads of other scenes
			// are ignored.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[06]MainMenu")
					return;
				var shelf = BuildShelf(chapterCounts);
				// A root moved into the menu scene is destroyed along with it when the scene
				// unloads.
				SceneManager.MoveGameObjectToScene(shelf.root, scene);
				holder.root = shelf.root;
				holder.completion = shelf.completion;
				holder.scroll = shelf.scroll;
				holder.cancel = shelf.cancel;
				holder.books = shelf.books;
			};
			return holder;
		}

		static Animator CoverOf(Book book) { return book.completionController.GetComponent<Animator>(); }

		/// <summary>
		/// BookOpenController sits on the book itself, so its transform is the book; the item is
		/// the chapter-th child of the panel's content.
		/// </summary>
		static ChapterItem Item(Book book, int chapter)
		{
			return book.GetComponent<BookOpenController>().transform.Find("Chapters").GetComponent<ChaptersOpenController>().content.GetChild(chapter).GetComponent<ChapterItem>();
		}

		[Fact]
		public void J20_FinishingAStoryOpensTheShelfWhichCelebratesItAndLaunchesTheNewBook()
		{
			// Story 2 at its third chapter with the first two completed, so completing the current
			// chapter finishes the story.
			GameSave.SetCurrentStoryAndChapterIndex(2, 2);
			GameSave.SetCompleted(2, 0);
			GameSave.SetCompleted(2, 1);
			GameHost.Boot(Scenes);
			// Story 2 with three chapters and story 3 with one, as in Scenes.
			var shelf = ShelfInMenu(3, 1);
			EngineHost.Frames(3);
			var controller = SceneController.Instance;
			GameHost.PlayInterlude();
			// Counted first, so that the one rate box this finish adds can be checked.
			var rateBoxes = RateBox.Instance.Shown.Count;

			controller.NotifyChapterCompletion();
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Menu, controller.BookState);
			Book forest = shelf.books[0], sea = shelf.books[1];
			Assert.Equal(BookCompletionController.EState.JustCompleted, forest.completionController.State);
			Assert.Equal(BookCompletionController.EState.InProgress, sea.completionController.State);
			Assert.Equal(BookDiscoveringController.EState.JustDiscovered, sea.discoveringController.State);
			Assert.Equal(2, GameSave.LastCompletedStoryIndex);
			// At the bottom and not taking touches while the celebration plays; touches come back
			// once it ends.
			Assert.Equal(0f, shelf.scroll.scrollRect.verticalNormalizedPosition);
			Assert.False(shelf.scroll.canvasGroup.blocksRaycasts);

			EngineHost.RunFor(2.1f);
			Assert.True(CoverOf(forest).GetCurrentAnimatorStateInfo(0).IsName("Completed"));
			Assert.Equal(1f, CoverOf(forest).speed);
			EngineHost.RunFor(7f);
			Assert.Equal(1f, sea.discoveringController.GetComponent<Animator>().speed);
			Assert.Equal(rateBoxes + 1, RateBox.Instance.Shown.Count);
			Assert.True(shelf.scroll.canvasGroup.blocksRaycasts);

			// The new book is read for the first time: touching it launches its story instead of opening it.
			Click(sea.GetComponentInChildren<ToggleOpenBookButton>());
			Assert.False(sea.GetComponent<BookOpenController>().Opened);
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Story, controller.BookState);
			Assert.Equal(3, controller.StoryIndex);
			Assert.Equal(EInterludeState.LaunchStory, InterludeStateManager.State);
		}

		[Fact]
		public void BookStatesComeFromTheSaveAndTheRateBoxFollowsStoriesTwoFourAndSix()
		{
			int rateBoxes;
			Shelf shelf;

			// A returning player: every story before the last reached one is completed, nothing is celebrated.
			GameSave.SetMaxStoryAndChapterIndex(4, 1);
			GameSave.LastCompletedStoryIndex = 3;
			shelf = BuildShelf(3, 3, 3);
			shelf.root.SetActive(true);
			Assert.Equal(new[] { BookCompletionController.EState.Completed, BookCompletionController.EState.Completed, BookCompletionController.EState.InProgress },
				shelf.books.Select(b => b.completionController.State));
			Assert.All(shelf.books, b => Assert.Equal(BookDiscoveringController.EState.Discovered, b.discoveringController.State));
			// normalizedTime 1 means the cover sits at its clip's end, so nothing is celebrated.
			Assert.Equal(1f, CoverOf(shelf.books[0]).GetCurrentAnimatorStateInfo(0).normalizedTime);
			Assert.Equal(2, shelf.completion.selector.SelectedIndex);
			Assert.True(shelf.scroll.canvasGroup.blocksRaycasts);
			// Destroy only takes effect after the current frame, so a frame runs before the next
			// shelf is built.
			Object.Destroy(shelf.root);
			EngineHost.Frame();

			// Story 2 finished with a chapter skipped: celebrated, but no rate box.
			Make<AudioManager>("Audio");
			GameSave.SetMaxStoryAndChapterIndex(3, 0);
			GameSave.LastCompletedStoryIndex = 1;
			GameSave.SetCompleted(2, 0);
			GameSave.SetCompleted(2, 2);
			rateBoxes = RateBox.Instance.Shown.Count;
			shelf = BuildShelf(3, 3);
			shelf.root.SetActive(true);
			Assert.Equal(BookCompletionController.EState.JustCompleted, shelf.books[0].completionController.State);
			EngineHost.RunFor(10f);
			Assert.Equal(rateBoxes, RateBox.Instance.Shown.Count);
			Object.Destroy(shelf.root);
			EngineHost.Frame();

			// Story 4 finished: the rate box once the next book is discovered.
			GameSave.SetMaxStoryAndChapterIndex(5, 0);
			// rateBoxes is not recounted: the story-2 finish added none, so the same baseline
			// holds.
			shelf = BuildShelf(3, 3, 3, 3);
			shelf.root.SetActive(true);
			Assert.Equal(BookDiscoveringController.EState.JustDiscovered, shelf.books[3].discoveringController.State);
			// The rate box comes between 8.9 and 9.1 seconds.
			EngineHost.RunFor(8.9f);
			Assert.Equal(rateBoxes, RateBox.Instance.Shown.Count);
			EngineHost.RunFor(0.2f);
			Assert.Equal(rateBoxes + 1, RateBox.Instance.Shown.Count);
			Object.Destroy(shelf.root);
			EngineHost.Frame();

			// The last story (6) finished: no book to discover, the rate box follows the completion.
			GameSave.CompletedGame();
			// Five books cover stories 2 to 6, so books[4] is story 6.
			shelf = BuildShelf(3, 3, 3, 3, 3);
			shelf.root.SetActive(true);
			Assert.Equal(BookCompletionController.EState.JustCompleted, shelf.books[4].completionController.State);
			// With no discovery to wait for, the second rate box comes within 4.1 seconds.
			EngineHost.RunFor(4.1f);
			Assert.Equal(rateBoxes + 2, RateBox.Instance.Shown.Count);
			Assert.Equal(6, GameSave.LastCompletedStoryIndex);
		}

		[Fact]
		public void ChaptersShowOnceReachedWithTheirCompletionAndTitle()
		{
			GameSave.SetCompleted(2, 0);
			// Story 3 chapter 1 is the furthest reached: all three chapters of story 2 show,
			// chapters 0 and 1 of story 3 show, and none of story 4 show.
			GameSave.SetMaxStoryAndChapterIndex(3, 1);
			var shelf = BuildShelf(3, 3, 3);
			shelf.root.SetActive(true);
			EngineHost.Frame();
			Book forest = shelf.books[0], sea = shelf.books[1], third = shelf.books[2];

			// Opening the book's chapter list: the clip drives openPercent, the height counts only the shown chapters.
			foreach (var book in shelf.books)
				book.GetComponentInChildren<ChaptersOpenController>().openPercent = 1f;
			EngineHost.Frame();
			Assert.Equal(140f, forest.GetComponentInChildren<ChaptersOpenController>().layoutElement.minHeight);
			Assert.Equal(100f, sea.GetComponentInChildren<ChaptersOpenController>().layoutElement.minHeight);
			Assert.Equal(20f, third.GetComponentInChildren<ChaptersOpenController>().layoutElement.minHeight);

			// The layout gives the panel that height: every shown chapter is on, the hidden ones stay off.
			foreach (var book in shelf.books)
			{
				var panel = (RectTransform)book.transform.Find("Chapters");
				panel.sizeDelta = new Vector2(100, book.GetComponentInChildren<ChaptersOpenController>().layoutElement.minHeight);
			}
			EngineHost.Frame();
			Assert.Equal(new[] { true, true, true }, Enumerable.Range(0, 3).Select(c => Item(forest, c).gameObject.activeSelf));
			Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(c => Item(sea, c).gameObject.activeSelf));
			Assert.Equal(new[] { false, false, false }, Enumerable.Range(0, 3).Select(c => Item(third, c).gameObject.activeSelf));
			Assert.Equal(0, Item(forest, 0).completionSelector.SelectedIndex);
			Assert.Equal(1, Item(forest, 1).completionSelector.SelectedIndex);
			Assert.Equal("Introduction", Item(sea, 0).GetComponentInChildren<BookChapterTitle>().textComponent.text);
			Assert.Equal("Chapter 1", Item(sea, 1).GetComponentInChildren<BookChapterTitle>().textComponent.text);

			// Half open: only the chapters within the panel are on.
			var half = forest.GetComponentInChildren<ChaptersOpenController>();
			// Half of 140 is 70. Item 0 spans 10 to 50 below the top and item 1 spans 50 to 90.
			// Item 1, only partly inside 70, stays on, while item 2, starting at 90, is off.
			half.openPercent = 0.5f;
			((RectTransform)half.transform).sizeDelta = new Vector2(100, 70);
			EngineHost.Frame();
			Assert.Equal(70f, half.layoutElement.minHeight);
			Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(c => Item(forest, c).gameObject.activeSelf));

			// Closed: the list is off.
			half.openPercent = 0f;
			EngineHost.Frame();
			Assert.Equal(0f, half.layoutElement.minHeight);
			Assert.False(half.content.gameObject.activeSelf);
		}

		[Fact]
		public void OneBookOpensAtATimeAndCancelClosesItOrQuits()
		{
			Make<AudioManager>("Audio");
			GameSave.SetMaxStoryAndChapterIndex(4, 2);
			GameSave.LastCompletedStoryIndex = 3;
			var shelf = BuildShelf(3, 3, 3);
			shelf.root.SetActive(true);
			EngineHost.Frame();
			var forest = shelf.books[0].GetComponent<BookOpenController>();
			var sea = shelf.books[1].GetComponent<BookOpenController>();
			var hint = forest.GetComponentInChildren<TouchBookHint>().textComponent;
			var chapters = forest.GetComponentInChildren<OpenChaptersAccordingToBookState>().animator;
			Assert.Equal("Touch the book to open it", hint.text);
			// Cleared so the first cancel can be shown to make no platform call.
			EngineHost.AndroidCalls.Clear();

			Click(forest.GetComponentInChildren<ToggleOpenBookButton>());
			Assert.True(forest.Opened);
			Assert.Equal("Touch the book to close it", hint.text);
			// OpenSpeed 1 plays the chapter list's clip forwards; closing sets it to -1.
			Assert.Equal(1f, chapters.GetFloat("OpenSpeed"));

			Click(sea.GetComponentInChildren<ToggleOpenBookButton>());
			Assert.True(sea.Opened);
			Assert.False(forest.Opened);
			Assert.Equal(-1f, chapters.GetFloat("OpenSpeed"));
			Assert.Equal("Touch the book to open it", hint.text);

			// The first cancel closes the open book. The second, with none open, sends the app to
			// the background through the Android call that EngineHost records.
			Press(shelf.cancel);
			Assert.False(sea.Opened);
			Assert.Empty(EngineHost.AndroidCalls);

			Press(shelf.cancel);
			Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)" }, EngineHost.AndroidCalls);
		}

		[Fact]
		public void J21_MenuButtonsTakeTheGameWhereTheySay()
		{
			GameSave.SetCurrentStoryAndChapterIndex(3, 0);
			GameHost.Boot(Scenes);
			var shelf = ShelfInMenu(3, 1);
			var toMenu = UIButton<GoToMainMenuButton>("ToMenu");
			var restart = UIButton<RestartButton>("Restart");
			var skip = UIButton<SkipButton>("Skip");
			var skipAction = UIButton<SkipButton_Action>("SkipAction");
			var intro = UIButton<LaunchIntroButton>("Intro");
			// Touch buttons at screen points 300,300 and 500,300, apart from each other and from
			// the shelf's cancel, so each Press hits only its own.
			var cancel = TouchButton("Cancel", new Vector2(300, 300)).gameObject.AddComponent<ChapterCancelButton>();
			var game = TouchButton("Game", new Vector2(500, 300)).gameObject.AddComponent<LaunchGameButton>();
			var credits = Make<CreditsEnd>("Credits");
			EngineHost.Frames(3);
			var controller = SceneController.Instance;
			// Clicks a UI button and runs the transition it starts to its end.
			System.Action<Component> go = button => { Click(button); GameHost.PlayTransition(); };

			go(toMenu);
			Assert.Equal(EBookState.Menu, controller.BookState);
			Assert.True(Shown("[06]MainMenu"));

			// The forest book opens (its clip opens the chapter list, the layout sizes it), then its third chapter's button.
			var forest = shelf.books[0];
			ClickIn<ToggleOpenBookButton>(forest);
			var chapters = forest.GetComponentInChildren<ChaptersOpenController>();
			chapters.openPercent = 1f;
			((RectTransform)chapters.transform).sizeDelta = new Vector2(100, 140);
			// A height of 140 fits all three chapters, so the third chapter's button is on.
			EngineHost.Frame();
			go(Item(forest, 2).GetComponentInChildren<LaunchChapterButton>());
			// Chapter 2 of story 2 is the Forest_River scene checked next.
			Assert.Equal(new[] { 2, 2 }, new[] { controller.StoryIndex, controller.ChapterIndex });
			// Kept to show that restart destroys it; a destroyed Unity object compares equal to
			// null.
			var chapterRoot = SceneManager.GetSceneByName("[13]Forest_River").GetRootGameObjects()[0];
			Assert.True(chapterRoot.activeSelf);

			go(restart);
			Assert.True(chapterRoot == null);
			Assert.True(Shown("[13]Forest_River"));

			// Skipping story 2's last chapter ends the story: the game goes back to the menu, with
			// the save on story 3.
			go(skip);
			Assert.Equal(EBookState.Menu, controller.BookState);
			Assert.Equal(3, GameSave.StoryIndex);

			go(intro);
			Assert.Equal(new[] { 1, 0 }, new[] { controller.StoryIndex, controller.ChapterIndex });
			Assert.True(Shown("[09]Intro_Wake"));

			// The action variant moves within the intro: its interlude reaches Opening, and once
			// that is played the next intro scene shows.
			Click(skipAction);
			Assert.Equal(EInterludeState.Opening, InterludeStateManager.State);
			GameHost.PlayInterlude();
			Assert.True(Shown("[10]Intro_Road"));

			Press(cancel.GetComponent<gkButton>());
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Menu, controller.BookState);

			// Launching the game from the menu opens story 1 chapter 0, the intro.
			Press(game.GetComponent<gkButton>());
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Story, controller.BookState);
			Assert.Equal(new[] { 1, 0 }, new[] { controller.StoryIndex, controller.ChapterIndex });

			// The credits clip ends with its event.
			credits.SendMessage("OnCreditsEnd");
			GameHost.PlayTransition();
			Assert.Equal(EBookState.Menu, controller.BookState);

			// Before the first book is reached, the chapter's cancel button quits.
			GameSave.SetMaxStoryAndChapterIndex(1, 3);
			EngineHost.AndroidCalls.Clear();
			Press(cancel.GetComponent<gkButton>());
			Assert.Single(EngineHost.AndroidCalls);
			Assert.False(MenuTransitionController.Instance.InProgress);
		}

		/// <summary>
		/// Handles to the common scene's menus, overwritten by InGameMenuInChapters on each load.
		/// </summary>
		class InGameMenu
		{
			public InGameMenuActivator activator;
			public InGameMenuController menu;
			public ConfirmationButtonController confirmation;
			public RestartDemoMenuController demo;
			public RestartDemoButtonBlinkController blink;
		}

		// The chapters' common scene holds the in-game menu and the demo's restart menu; it loads anew with each chapter.
		static InGameMenu InGameMenuInChapters()
		{
			var current = new InGameMenu();
			// Each load of the common scene builds a new set and overwrites current's fields, so
			// the test follows the menus of the chapter in play. Loads of other scenes are
			// ignored.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[05]ChapterCommon")
					return;
				var root = new GameObject("Common");
				root.SetActive(false);
				current.activator = root.AddComponent<InGameMenuActivator>();
				current.menu = Make<Animator>("InGameMenu", root.transform).gameObject.AddComponent<InGameMenuController>();
				current.menu.animator = current.menu.GetComponent<Animator>();
				// The activator turns the menu object on or off; the test finds it on in a book's
				// later chapters and off in a first chapter.
				current.activator.activationRoot = current.menu.gameObject;
				UIButton<OpenInGameMenuButton>("Open", current.menu.transform).menuController = current.menu;
				UIButton<CloseInGameMenuButton>("Close", current.menu.transform).menuController = current.menu;
				// Outside, at 700,700, closes the menu. It is the first gkButton under the menu,
				// so it is the one the test presses.
				TouchButton("Outside", new Vector2(700, 700), current.menu.transform).gameObject.AddComponent<CloseInGameMenuGKButton>().menuController = current.menu;
				current.confirmation = Make<Animator>("Confirmation", current.menu.transform).gameObject.AddComponent<ConfirmationButtonController>();
				current.confirmation.animator = current.confirmation.GetComponent<Animator>();
				current.confirmation.menuController = current.menu;
				UIButton<OpenConfirmationButton>("AskConfirmation", current.menu.transform).confirmationButtonController = current.confirmation;

				current.demo = Make<Animator>("DemoMenu", root.transform).gameObject.AddComponent<RestartDemoMenuController>();
				current.demo.animator = current.demo.GetComponent<Animator>();
				current.blink = current.demo.gameObject.AddComponent<RestartDemoButtonBlinkController>();
				current.blink.blinkAnimator = current.demo.animator;
				UIButton<RestartDemoButton>("RestartDemo", current.demo.transform).menuController = current.demo;
				// CloseDemo is the only gkButton under the demo menu, so Press on
				// GetComponentInChildren reaches it.
				TouchButton("CloseDemo", new Vector2(900, 700), current.demo.transform).gameObject.AddComponent<CloseDemoMenuButton>().menuController = current.demo;
				UIButton<ConfirmRestartDemoButton>("ConfirmRestartDemo", current.demo.transform);
				// Built in every chapter; the test expects both to be gone in a normal chapter.
				Make<DemoManager>("Demo", root.transform);
				Make<DemoPressStartHint>("PressStart", root.transform);
				SceneManager.MoveGameObjectToScene(root, scene);
			};
			return current;
		}

		/// <summary>
		/// Reads the OpenSpeed float the controllers set on their Animator: 1 when opening, -1 when
		/// closing, 0 before either.
		/// </summary>
		static float OpenSpeed(Component controller) { return controller.GetComponent<Animator>().GetFloat("OpenSpeed"); }

		static void ClickIn<T>(Component under) where T : Component { Click(under.GetComponentInChildren<T>()); }

		[Fact]
		public void J22_InGameMenuOpensInChaptersAndClosesWhenItCanNoLongerOpen()
		{
			GameSave.SetCurrentStoryAndChapterIndex(3, 0);
			GameHost.Boot(Scenes);
			var common = InGameMenuInChapters();
			EngineHost.Frames(3);
			var controller = SceneController.Instance;
			controller.LaunchChapter(2, 1);
			GameHost.PlayTransition();
			GameHost.PlayInterlude();
			Assert.True(common.menu.gameObject.activeSelf);
			// The common scene built them, yet in a normal chapter they are gone.
			Assert.Null(Object.FindObjectOfType<DemoManager>());
			Assert.Null(Object.FindObjectOfType<DemoPressStartHint>());

			// The confirmation opens only inside the open menu, and closes with it.
			ClickIn<OpenConfirmationButton>(common.menu);
			// Clicked while the menu is closed, the confirmation does not move and its speed stays
			// 0.
			Assert.Equal(0f, OpenSpeed(common.confirmation));
			ClickIn<OpenInGameMenuButton>(common.menu);
			ClickIn<OpenConfirmationButton>(common.menu);
			Assert.False(common.menu.Closed);
			Assert.Equal(1f, OpenSpeed(common.menu));
			Assert.Equal(1f, OpenSpeed(common.confirmation));
			// Pressing Outside closes the menu and its confirmation together.
			Press(common.menu.GetComponentInChildren<gkButton>());
			Assert.True(common.menu.Closed);
			Assert.Equal(-1f, OpenSpeed(common.menu));
			Assert.Equal(-1f, OpenSpeed(common.confirmation));

			// The chapter ends into its interlude: the menu can no longer open and closes by itself.
			ClickIn<OpenInGameMenuButton>(common.menu);
			// Completion does not close the menu at once. The next frame finds it can no longer
			// open and closes it, and opening is refused until the interlude has played.
			controller.NotifyChapterCompletion();
			Assert.False(common.menu.Closed);
			EngineHost.Frame();
			Assert.True(common.menu.Closed);
			ClickIn<OpenInGameMenuButton>(common.menu);
			Assert.True(common.menu.Closed);
			GameHost.PlayInterlude();
			// The interlude led to chapter 2, whose newly loaded common scene replaces current's
			// objects.
			Assert.Equal(2, controller.ChapterIndex);

			// In the new chapter: the close button, then quitting the chapter closes it at once.
			ClickIn<OpenInGameMenuButton>(common.menu);
			ClickIn<CloseInGameMenuButton>(common.menu);
			Assert.True(common.menu.Closed);
			ClickIn<OpenInGameMenuButton>(common.menu);
			// Skipping the chapter closes the menu at once, before its transition runs.
			controller.Skip();
			Assert.True(common.menu.Closed);
			GameHost.PlayTransition();

			// A book's first chapter has no in-game menu.
			controller.LaunchChapter(2, 0);
			GameHost.PlayTransition();
			Assert.False(common.menu.gameObject.activeSelf);

			// The demo's restart menu: open, close, blink when the player comes back, restart.
			ClickIn<RestartDemoButton>(common.demo);
			Assert.Equal(1f, OpenSpeed(common.demo));
			Press(common.demo.GetComponentInChildren<gkButton>());
			Assert.Equal(-1f, OpenSpeed(common.demo));
			// 10.1 seconds without input do not set Blink; the next mouse event, a release at
			// 10,10, does.
			EngineHost.RunFor(10.1f);
			Assert.False(common.demo.animator.GetBool("Blink"));
			EngineHost.SetMouse(new Vector2(10, 10), false);
			EngineHost.Frame();
			Assert.True(common.demo.animator.GetBool("Blink"));
			// Confirming restarts the demo from scratch: within three frames a new SceneController
			// is at story 2 chapter 0.
			ClickIn<ConfirmRestartDemoButton>(common.demo);
			EngineHost.Frames(3);
			Assert.NotSame(controller, SceneController.Instance);
			Assert.Equal(new[] { 2, 0 }, new[] { SceneController.Instance.StoryIndex, SceneController.Instance.ChapterIndex });
		}
	}
}
