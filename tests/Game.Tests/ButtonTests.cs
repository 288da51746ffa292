using selsavio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class ButtonTests : GameTestBase
	{
		// Probes for the two handler bases that no game class derives from.
		class DownProbe : gkButtonHandler_OnDown
		{
			public int count;
			protected override void OnButtonEvent() { count++; }
		}

		class UpProbe : gkButtonHandler_OnUp
		{
			public int count;
			protected override void OnButtonEvent() { count++; }
		}

		// An orthographic main camera at z -10 seeing 8 by 6 units on an 800 by 600 screen: world (0, 0) is screen (400, 300).
		static void MakeCamera()
		{
			EngineHost.SetScreen(800, 600, 160f);
			MakeMainCamera().orthographicSize = 3f;
		}

		static void Touch(int id, Vector2 position, TouchPhase phase, float deltaTime = 1f / 60f)
		{
			EngineHost.SetTouches(new Touch { fingerId = id, position = position, phase = phase });
			EngineHost.Frame(deltaTime);
		}

		// A menu whose animator's OpenSpeed tells whether it was last opened (1) or closed (-1).
		static RestartDemoMenuController MakeMenu()
		{
			var go = new GameObject("Menu");
			go.SetActive(false);
			var menu = go.AddComponent<RestartDemoMenuController>();
			menu.animator = go.AddComponent<Animator>();
			go.SetActive(true);
			return menu;
		}

		// A 1 by 1 unit button with a collider at world (0, 0), with the game's handlers on it.
		static gkButton MakeKey(RestartDemoMenuController menu, out Animator keyStarter, out Animator car)
		{
			var go = new GameObject("Key");
			go.SetActive(false);
			go.AddComponent<BoxCollider2D>();
			var button = go.AddComponent<gkButton>();
			var ignition = go.AddComponent<IgnitionController>();
			ignition.keyStarterAnimator = keyStarter = Make<Animator>("KeyStarter");
			ignition.carAnimator = car = Make<Animator>("Car");
			go.AddComponent<CloseDemoMenuButton>().menuController = menu;
			go.SetActive(true);
			return button;
		}

		[Fact]
		public void J39_ButtonPressAndReleaseFireHandlersAndNavigatorMoves()
		{
			MakeCamera();
			var menu = MakeMenu();
			var key = MakeKey(menu, out var keyStarter, out var car);
			var down = key.gameObject.AddComponent<DownProbe>();
			var up = key.gameObject.AddComponent<UpProbe>();
			EngineHost.Frame();
			menu.Open();

			Touch(3, new Vector2(410f, 290f), TouchPhase.Began);
			Assert.True(key.Pressed);
			Assert.True(keyStarter.GetBool("Hold") && car.GetBool("Ignition"));
			Assert.False(keyStarter.GetBool("Release"));
			Assert.Equal(1, down.count);
			Assert.Equal(0, up.count);
			Assert.Equal(1f, menu.animator.GetFloat("OpenSpeed"));

			Touch(3, new Vector2(420f, 300f), TouchPhase.Ended);
			Assert.False(key.Pressed);
			Assert.True(keyStarter.GetBool("Release"));
			Assert.Equal(1, up.count);
			Assert.Equal(-1f, menu.animator.GetFloat("OpenSpeed"));

			// A UI button's click reaches its gkUIButtonHandler_OnClick.
			var uiButton = Make<Button>("Restart");
			uiButton.gameObject.AddComponent<RestartDemoButton>().menuController = menu;
			uiButton.onClick.Invoke();
			Assert.Equal(1f, menu.animator.GetFloat("OpenSpeed"));

			// The navigator enters on its entry point and moves right on the mapped button.
			var navigator = Make<gkControlNavigator>("Navigator");
			var right = navigator.gameObject.AddComponent<gkInputButtonMapping_Button>();
			right.buttonName = "Right";
			navigator.rightButton = right;
			var first = Make<gkControlNavigator_Control>("First");
			var second = Make<gkControlNavigator_Control>("Second");
			first.right = second;
			second.left = first;
			var entryGo = new GameObject("Entry");
			entryGo.SetActive(false);
			var entry = entryGo.AddComponent<gkControlNavigator_EntryPoint>();
			entry.entryControl = first;
			entry.controlNavigator = navigator;
			entryGo.SetActive(true);
			Assert.Same(first, navigator.SelectedControl);

			EngineHost.SetButton("Right", true);
			EngineHost.Frame();
			Assert.Same(second, navigator.SelectedControl);
			EngineHost.Frame();
			Assert.Same(second, navigator.SelectedControl);
		}

		[Fact]
		public void ButtonClicksOnlyWhenReleasedOnItAndEnabled()
		{
			MakeCamera();
			var menu = MakeMenu();
			var key = MakeKey(menu, out var keyStarter, out _);
			EngineHost.Frame();

			// Released off the button: up, but no click.
			menu.Open();
			Touch(1, new Vector2(400f, 300f), TouchPhase.Began);
			Touch(1, new Vector2(600f, 300f), TouchPhase.Moved);
			Assert.True(key.Pressed);
			Touch(1, new Vector2(600f, 300f), TouchPhase.Ended);
			Assert.True(keyStarter.GetBool("Release"));
			Assert.Equal(1f, menu.animator.GetFloat("OpenSpeed"));

			// A cancelled touch does not click either.
			Touch(2, new Vector2(400f, 300f), TouchPhase.Began);
			Touch(2, new Vector2(400f, 300f), TouchPhase.Canceled);
			Assert.False(key.Pressed);
			Assert.Equal(1f, menu.animator.GetFloat("OpenSpeed"));

			// A touch beginning off the button does not press it.
			Touch(4, new Vector2(100f, 100f), TouchPhase.Began);
			Assert.False(key.Pressed);
			EngineHost.SetTouches();

			// Disabled, the button ignores a press; disabled while held, it releases without a click.
			key.enabled = false;
			keyStarter.ResetTrigger("Hold");
			Touch(5, new Vector2(400f, 300f), TouchPhase.Began);
			Assert.False(key.Pressed);
			Assert.False(keyStarter.GetBool("Hold"));
			key.enabled = true;
			EngineHost.SetMouse(new Vector2(400f, 300f), true);
			EngineHost.SetTouches();
			EngineHost.Frame();
			Assert.True(key.Pressed);
			keyStarter.ResetTrigger("Release");
			key.enabled = false;
			Assert.False(key.Pressed);
			Assert.True(keyStarter.GetBool("Release"));
			Assert.Equal(1f, menu.animator.GetFloat("OpenSpeed"));

			// With the mouse: press and release on the button clicks.
			key.enabled = true;
			EngineHost.SetMouse(new Vector2(400f, 300f), false);
			EngineHost.Frame();
			EngineHost.SetMouse(new Vector2(405f, 305f), true);
			EngineHost.Frame();
			EngineHost.SetMouse(new Vector2(405f, 305f), false);
			EngineHost.Frame();
			Assert.Equal(-1f, menu.animator.GetFloat("OpenSpeed"));
		}

		[Fact]
		public void NavigatorSkipsDisabledControlsEntersGroupsAndUnselects()
		{
			MakeCamera();
			var navigator = Make<gkControlNavigator>("Navigator");
			var right = navigator.gameObject.AddComponent<gkInputButtonMapping_Button>();
			right.buttonName = "Right";
			var left = navigator.gameObject.AddComponent<gkInputButtonMapping_Button>();
			left.buttonName = "Left";
			navigator.rightButton = right;
			navigator.leftButton = left;

			// Play | Skip | Group(Item1, Item2)
			var play = Make<gkControlNavigator_Control>("Play");
			var skip = Make<gkControlNavigator_Control>("Skip");
			var group = Make<gkControlNavigator_Control>("Group");
			var item1 = Make<gkControlNavigator_Control>("Item1", group.transform);
			var item2 = Make<gkControlNavigator_Control>("Item2", group.transform);
			play.right = skip; skip.left = play; skip.right = group; group.left = skip;
			group.children.Add(item1);
			group.children.Add(item2);
			item1.right = item2; item2.left = item1;

			// Skip follows its UI button's interactable state; Item2's enable state follows an object's activation.
			var skipButton = Make<Button>("SkipButton");
			var deactivate = Make<gkControlNavigator_DeactivateControlWhenUIButtonDisabled>("Deactivate");
			deactivate.uiButton = skipButton;
			deactivate.control = skip;
			var item2State = item2.gameObject.AddComponent<gkControlNavigator_ControlEnableState>();
			var unlocked = new GameObject("Unlocked");
			var bind = Make<gkControlNavigator_BindEnableStateToGameObjectActivation>("Bind");
			bind.controlEnableState = item2State;
			bind.gameObjects = new System.Collections.Generic.List<GameObject> { unlocked };

			navigator.Select(play);
			skipButton.interactable = false;
			EngineHost.Frame();
			Assert.False(skip.gameObject.activeSelf);

			// Right skips the deactivated control and enters the group at its first child.
			Press("Right");
			Assert.Same(item1, navigator.SelectedControl);
			Assert.Same(item1, group.LastSelectedChildControl);
			Press("Right");
			Assert.Same(item2, navigator.SelectedControl);

			// Item2 stops being selectable: the navigator drops it; the group then gives Item1.
			unlocked.SetActive(false);
			EngineHost.Frame();
			EngineHost.Frame();
			Assert.False(item2State.isEnabled);
			Assert.Null(navigator.SelectedControl);
			navigator.Select(group);
			Assert.Same(item1, navigator.SelectedControl);
			Press("Left");
			Assert.Same(play, navigator.SelectedControl);

			// A group remembers its last child.
			unlocked.SetActive(true);
			EngineHost.Frame();
			navigator.Select(item2);
			navigator.Select(play);
			navigator.Select(group);
			Assert.Same(item2, navigator.SelectedControl);

			// A press outside the menu's rectangle (an inverted touch zone) unselects.
			var outside = new GameObject("Outside", typeof(RectTransform));
			outside.SetActive(false);
			var zone = outside.AddComponent<gkTouchZone_RectTransform>();
			zone.rectTransform = (RectTransform)outside.transform;
			zone.rectTransform.sizeDelta = new Vector2(2f, 2f);
			zone.invertZone = true;
			var unselectButton = outside.AddComponent<gkButton>();
			var unselect = outside.AddComponent<gkControlNavigator_UnselectWhenUIButtonDisabled>();
			unselect.unselectButton = unselectButton;
			unselect.controlNavigator = navigator;
			outside.SetActive(true);
			EngineHost.SetMouse(new Vector2(450f, 300f), true);
			EngineHost.Frame();
			Assert.Same(item2, navigator.SelectedControl);
			EngineHost.SetMouse(new Vector2(450f, 300f), false);
			EngineHost.Frame();
			EngineHost.SetMouse(new Vector2(700f, 300f), true);
			EngineHost.Frame();
			Assert.Null(navigator.SelectedControl);

			// The UI entry point gives the EventSystem its selection on its first update, and again on a move when nothing is.
			var eventSystem = Make<EventSystem>("EventSystem");
			var uiEntry = Make<NavigationEntryPoint>("UiEntry");
			uiEntry.selectOnEnable = play.gameObject;
			EngineHost.Frame();
			Assert.Same(play.gameObject, eventSystem.currentSelectedGameObject);
			eventSystem.SetSelectedGameObject(null);
			EngineHost.Frame();
			Assert.Null(eventSystem.currentSelectedGameObject);
			EngineHost.SetAxis("Horizontal", 1f);
			EngineHost.Frame();
			Assert.Same(play.gameObject, eventSystem.currentSelectedGameObject);
		}

		// A free body at world (0, 0) pulled through a joint by a dragging handle on a 1 by 1 button there.
		static gkDragging_Pull_gkJoint MakeAppleDrag()
		{
			var body = Make<Rigidbody2D>("Apple");
			body.gravityScale = 0f;
			var go = new GameObject("Handle");
			go.SetActive(false);
			go.AddComponent<BoxCollider2D>();
			var button = go.AddComponent<gkButton>();
			var controller = go.AddComponent<gkTouchButtonController>();
			controller.controlledButton = button;
			var handle = go.AddComponent<gkDraggingHandle>();
			handle.button = button;
			handle.touchButtonController = controller;
			go.SetActive(true);
			var joint = Make<gkJoint>("AppleJoint");
			joint.connectedBody = body;
			var pull = Make<gkDragging_Pull_gkJoint>("AppleDrag");
			pull.draggingHandle = handle;
			pull.rigidBodyToDrag = body;
			pull.pullJoint = joint;
			return pull;
		}

		[Fact]
		public void J40_DragPullsJointTargetTowardsFingerAndReleasesOnTouchEnd()
		{
			MakeCamera();
			var pull = MakeAppleDrag();
			var handle = pull.draggingHandle;
			var apple = pull.rigidBodyToDrag;
			var joint = pull.pullJoint;

			// The same handle also drives a cart through a relative joint on a kinematic pulling body.
			var cart = Make<Rigidbody2D>("Cart");
			cart.gravityScale = 0f;
			cart.position = new Vector2(-0.25f, 0.25f);
			var puller = Make<Rigidbody2D>("Puller");
			var relative = puller.gameObject.AddComponent<RelativeJoint2D>();
			relative.connectedBody = cart;
			var pull2D = Make<gkDragging_Pull_Joint2D>("CartDrag");
			pull2D.draggingHandle = handle;
			pull2D.rigidBodyToDrag = cart;
			pull2D.pullJoint = relative;
			EngineHost.Frame();
			Assert.False(joint.enabled);
			Assert.False(relative.enabled);
			Assert.True(puller.isKinematic);

			Touch(7, new Vector2(410f, 300f), TouchPhase.Began);
			Assert.True(handle.IsDragging);
			Assert.True(joint.enabled && relative.enabled);
			Near(new Vector2(0.1f, 0f), joint.connectedAnchor);

			// The finger moves to world (2.1, 1): the joints' objects follow it, the bodies follow their grabbed points.
			Touch(7, new Vector2(610f, 400f), TouchPhase.Moved);
			Near(new Vector3(2.1f, 1f, 0f), joint.transform.position);
			Near(new Vector3(2.1f, 1f, 0f), puller.transform.position);
			EngineHost.RunFor(1f);
			Near(new Vector2(2f, 1f), apple.position);
			Near(new Vector2(1.75f, 1.25f), cart.position);

			Touch(7, new Vector2(610f, 400f), TouchPhase.Ended);
			Assert.False(handle.IsDragging);
			Assert.False(joint.enabled);
			Assert.False(relative.enabled);
			EngineHost.SetTouches();
			Touch(8, new Vector2(100f, 100f), TouchPhase.Began);
			EngineHost.RunFor(0.5f);
			Near(new Vector2(2f, 1f), apple.position);
			EngineHost.SetTouches();

			// The swipe impulse on release grows with the swipe's speed in world units a second, full from 25.
			pull.swipeImpulse = new gkDragging_Pull_gkJoint.SwipeImpulse { use = true };
			System.Func<float, float> impulseOfSwipe = pixelsAFrame =>
			{
				var from = new Vector2(400f, 300f);
				Touch(9, from, TouchPhase.Began);
				for (int i = 1; i <= 5; ++i)
					Touch(9, from + Vector2.right * pixelsAFrame * i, TouchPhase.Moved);
				var before = apple.velocity.x;
				Touch(9, from + Vector2.right * pixelsAFrame * 5f, TouchPhase.Ended);
				EngineHost.SetTouches();
				return apple.velocity.x - before;
			};
			// 1 pixel a frame is 0.6 units a second: 0.6 / 25 of the impulse's 5; 50 pixels a frame is 30 units a second.
			Assert.Equal(0.12f, impulseOfSwipe(1f), 2);
			Assert.Equal(5f, impulseOfSwipe(50f), 2);
		}

		[Fact]
		public void DragPullKeepsItsLimitsAndReleaseImpulse()
		{
			MakeCamera();
			var pull = MakeAppleDrag();
			var apple = pull.rigidBodyToDrag;
			var joint = pull.pullJoint;
			pull.freezeY = true;
			pull.limitDistance = true;
			pull.maxDistance = 1f;
			pull.releaseImpulse = new gkDragging_Pull_gkJoint.ReleaseImpulse { use = true, value = 1f };
			EngineHost.Frame(0.02f);

			// Y is held at the grabbed point, and the pull reaches at most 1 unit from it each frame: the body follows in steps.
			Touch(1, new Vector2(400f, 320f), TouchPhase.Began, 0.02f);
			Touch(1, new Vector2(700f, 500f), TouchPhase.Moved, 0.02f);
			Near(new Vector3(1f, 0.2f, 0f), joint.transform.position);
			EngineHost.RunFor(0.1f, 0.02f);
			Near(new Vector2(3f, 0f), apple.position);
			Touch(1, new Vector2(420f, 500f), TouchPhase.Moved, 0.02f);
			Near(new Vector3(2f, 0.2f, 0f), joint.transform.position);

			// Released after a step that pulls the body 1 unit left: the impulse doubles that velocity.
			Touch(1, new Vector2(420f, 500f), TouchPhase.Ended, 0.02f);
			Near(new Vector2(-100f, 0f), apple.velocity);
		}

		// A pull made while its handle is held takes that drag; an axis frozen in the body's space stays so under a distance limit.
		[Fact]
		public void DragPullTakesADragAlreadyBegunAndFreezesInTheBodysSpace()
		{
			MakeCamera();
			var pull = MakeAppleDrag();
			pull.freezeInLocalSpace = pull.freezeX = pull.limitDistance = true;
			pull.maxDistance = 10f;
			pull.rigidBodyToDrag.transform.eulerAngles = new Vector3(0f, 0f, 90f);
			EngineHost.Frame();
			Touch(7, new Vector2(410f, 300f), TouchPhase.Began);

			var cart = Make<Rigidbody2D>("Cart");
			cart.gravityScale = 0f;
			cart.transform.eulerAngles = new Vector3(0f, 0f, 90f);
			var puller = Make<Rigidbody2D>("Puller");
			var relative = puller.gameObject.AddComponent<RelativeJoint2D>();
			relative.connectedBody = cart;
			var pull2D = Make<gkDragging_Pull_Joint2D>("CartDrag");
			pull2D.draggingHandle = pull.draggingHandle;
			pull2D.rigidBodyToDrag = cart;
			pull2D.pullJoint = relative;
			pull2D.freezeInLocalSpace = pull2D.freezeX = pull2D.limitDistance = true;
			pull2D.maxDistance = 10f;

			// The finger at world (2.1, 1): both pulls keep to their bodies' x, the world's y, and follow it along world x.
			Touch(7, new Vector2(610f, 400f), TouchPhase.Moved);
			Assert.True(relative.enabled);
			Near(new Vector3(2.1f, 0f, 0f), pull.pullJoint.transform.position, 0.01f);
			Assert.Equal(2.1f, puller.transform.position.x, 2);
		}

		static void Press(string button)
		{
			EngineHost.SetButton(button, true);
			EngineHost.Frame();
			EngineHost.SetButton(button, false);
			EngineHost.Frame();
		}
	}
}
