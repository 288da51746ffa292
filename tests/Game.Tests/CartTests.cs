using System.Collections.Generic;
using Player;
using selsavio;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class CartTests : GameTestBase
	{
		static Transform Point(string name, Transform parent, float x)
		{
			var t = Child(name, parent);
			t.position = new Vector3(x, 0f, 0f);
			return t;
		}

		[Fact]
		public void J29_TheCartEntersIsPulledFallsBackAndGoesOut()
		{
			gkDragging_Pull_Joint2D puller = null;
			GameObject wall = null, fallTrigger = null, outTrigger = null;
			MakeMainCamera();
			var steps = StartChapter(4, root =>
			{
				puller = MakeCart(root, Vector3.zero);
				var enter = puller.gameObject.AddComponent<CartEnter_EscapeTheMine>();
				enter.rigidbodyComponent = puller.rigidBodyToDrag;
				enter.puller = puller;
				enter.movementStart = Point("Start", root, -6f);
				enter.movementBeginDeccelerate = Point("Slow down", root, -2f);
				enter.wall = wall = new GameObject("Wall");
				enter.delay = 0.5f;
				var fall = puller.gameObject.AddComponent<CartFall>();
				fall.puller = puller;
				fall.restartDelay = 0.5f;
				var cartOut = puller.gameObject.AddComponent<CartOut>();
				cartOut.rigidbodyComponent = puller.rigidBodyToDrag;
				cartOut.puller = puller;
				cartOut.outDuration = 1.5f;
				fallTrigger = Make<CartFallTrigger>("Hole", root).gameObject;
				outTrigger = Make<CartOutTrigger>("Exit", root).gameObject;
			});
			var cart = puller.transform;
			var button = puller.draggingHandle.button;

			// At its step the cart is put at the start and driven in, the wall lifted, the hand kept off.
			steps.NextStep();
			EngineHost.Frame();
			Assert.Equal(-6f, cart.position.x, 3);
			Assert.False(button.enabled);
			Assert.False(wall.activeSelf);
			EngineHost.RunFor(5f);
			Assert.InRange(cart.position.x, -2f, 0f);
			Assert.True(button.enabled);
			Assert.True(wall.activeSelf);

			// Pulled 3 units to the right by the finger.
			var start = cart.position;
			Touch(TouchPhase.Began, start);
			for (int i = 1; i <= 10; ++i)
				Touch(TouchPhase.Moved, start + Vector3.right * 0.3f * i);
			EngineHost.Frames(30);
			Touch(TouchPhase.Ended, start + Vector3.right * 3f);
			Assert.Equal(start.x + 3f, cart.position.x, 1);

			// Into a hole: after a fade the cart is back where the scene put it, at rest.
			fallTrigger.SendMessage("OnTriggerEnter2D", cart.GetComponent<Collider2D>());
			EngineHost.RunFor(0.6f);
			Assert.False(button.enabled);
			GameHost.PlayTransition();
			Assert.Equal(Vector3.zero, cart.position);
			Assert.Equal(Vector2.zero, puller.rigidBodyToDrag.velocity);
			Assert.True(button.enabled);

			// Out of the mine: eased out to the right, then the next step.
			outTrigger.SendMessage("OnTriggerEnter2D", cart.GetComponent<Collider2D>());
			EngineHost.RunFor(1f);
			Assert.False(button.enabled);
			Assert.True(puller.rigidBodyToDrag.velocity.x > 1.5f);
			Assert.Equal(2, steps.Step);
			EngineHost.RunFor(0.6f);
			Assert.Equal(3, steps.Step);
		}

		[Fact]
		public void CartIsGroundedWhileASensorSeesGroundOfItsLayerBelow()
		{
			var cart = new GameObject("Cart");
			var state = cart.AddComponent<CartGroundedState>();
			var sensor = Make<CartGroundSensor>("Wheel", cart.transform);
			sensor.distance = 0.5f;
			state.sensors = new List<CartGroundSensor> { sensor };
			state.groundedFilter = 1 << 8;
			var ground = Make<BoxCollider2D>("Ground");
			ground.size = new Vector2(10f, 1f);
			ground.transform.position = new Vector3(0f, -1f, 0f);

			// Ground of another layer does not count.
			cart.transform.position = new Vector3(0f, 0f, 0f);
			EngineHost.Frame();
			Assert.False(state.Grounded);
			ground.gameObject.layer = 8;
			EngineHost.Frame();
			Assert.True(state.Grounded);
			// Too high above it.
			cart.transform.position = new Vector3(0f, 0.2f, 0f);
			EngineHost.Frame();
			Assert.False(state.Grounded);
		}
	}
}
