/*
 * Checks the movement sounds. A dragged letter's volume and pitch follow its speed and area. A
 * normaliser caps each named track's volume for one frame. Objects sound when moved, or while
 * their handle is held. A menu scroll sounds from its items or its content. A cart's loop follows
 * its speed on the ground, with pitch from its tilt. Objects are built inactive, wired, then
 * activated so their setup sees the fields, and frames are run through EngineHost or Touch so the
 * sound components can measure motion.
 */
using selsavio;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class MoveSoundTests : GameTestBase
	{
		[Fact]
		public void J14_DraggedLetterSoundsWithItsSpeed()
		{
			var move = MakeCommonObjects().GetComponent<LetterSoundManager>().move;
			// With pitchMin -2 and pitchMax -1 the speed part of the pitch spans exactly 1, so the
			// pitch below is pitchMin plus the area offset plus the speed fraction.
			move.pitchMin = -2f;
			move.pitchMax = -1f;
			var cluster = StartChapterWithCopyOf(AuthorWord(Word, Scattered));
			var letter = cluster.LettersToAssemble[1];
			var sound = letter.GetComponent<LetterMoveSound>();
			var source = sound.audioSourceComponent;
			// Its area (0.8 x 0.8) sets its pitch offset: from 3 for the smallest letters down to -3 for the largest.
			Assert.Equal(0.64f, sound.area, 4);
			// InverseLerp gives (0.64 - 0.3) / 9.7, about 0.035, so the offset is about 3 - 6 *
			// 0.035 = 2.79.
			float pitchOffset = Mathf.Lerp(3f, -3f, Mathf.InverseLerp(0.3f, 10f, 0.64f));
			// The source already plays at volume 0, so motion only has to raise the volume.
			Assert.True(source.isPlaying);
			Assert.Equal(0f, source.volume);

			// 0.1 a frame is 6 units a second: 0.3 of the way to the loudest and highest speed (20).
			var from = new Vector3(0f, -2f, 0f);
			Touch(TouchPhase.Began, from);
			// Thirty moves of 0.1 carry the touch 3 units to the right.
			for (int i = 1; i <= 30; ++i)
				Touch(TouchPhase.Moved, from + new Vector3(0.1f * i, 0f, 0f));
			Assert.Equal(0.3f, source.volume, 2);
			// With a speed fraction of 0.3 and a span of 1, the expected pitch is -2 + 2.79 + 0.3,
			// about 1.09.
			Assert.Equal(-2f + pitchOffset + 0.3f, source.pitch, 2);
			// Holding the touch still for 30 frames lets the speed fall to zero, so volume returns
			// to 0 and pitch to its base without the speed term.
			for (int i = 0; i < 30; ++i)
				Touch(TouchPhase.Stationary, from + new Vector3(3f, 0f, 0f));
			Assert.Equal(0f, source.volume, 2);
			Assert.Equal(-2f + pitchOffset, source.pitch, 2);
		}

		[Fact]
		public void NormaliserCapsEachTrack()
		{
			var normaliser = Make<SoundNormaliser>("Normaliser");
			var a = Make<AudioSource>("A");
			var b = Make<AudioSource>("B");
			var c = Make<AudioSource>("C");
			a.volume = b.volume = 0.6f;
			c.volume = 0.4f;
			// a and b share the Letters track with caps 1 and 0.5, while c is alone on Cart.
			normaliser.AddToNormalizeTrackNextFrame(a, "Letters", 1f);
			normaliser.AddToNormalizeTrackNextFrame(b, "Letters", 0.5f);
			normaliser.AddToNormalizeTrackNextFrame(c, "Cart", 1f);
			EngineHost.Frame();
			// Both Letters sources end at 0.5 while the Cart source keeps 0.4, so capping is done
			// per track name and leaves an entry under its cap untouched.
			Assert.Equal(0.5f, a.volume, 4);
			Assert.Equal(0.5f, b.volume, 4);
			Assert.Equal(0.4f, c.volume, 4);
			// Next frame the tracks start empty.
			a.volume = 0.9f;
			EngineHost.Frame();
			// a was not added again, so its 0.9 stands: an entry counts only for the frame after
			// it is added.
			Assert.Equal(0.9f, a.volume, 4);
		}

		/// <summary>
		/// Moves a transform by step once per frame, so the sound components see motion without any
		/// touch.
		/// </summary>
		static void Slide(Transform moved, Vector3 step, int frames)
		{
			for (int i = 0; i < frames; ++i)
			{
				moved.position += step;
				EngineHost.Frame();
			}
		}

		[Fact]
		public void MovedObjectsSoundAlwaysOrWhileDragged()
		{
			var common = MakeCommonObjects();
			// A default 1 x 1 box plus a circle of radius 0.5 gives 1 + pi * 0.25, about 1.785, so
			// the areas of all colliders on the object add up.
			var rock = Make<BoxCollider2D>("Rock");
			rock.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
			var component = rock.gameObject.AddComponent<LetterMoveSoundComponent>();
			Assert.Equal(1f + Mathf.PI * 0.25f, component.moveSound.area, 4);
			// A plain LetterMoveSoundComponent is active at once, with no drag needed.
			Assert.True(component.moveSound.Active);

			// The handle's sound is on only while its button is held.
			var handle = new GameObject("Handle");
			// The handle is built inactive so that all its components are in place and configured
			// before they first run.
			handle.SetActive(false);
			handle.AddComponent<BoxCollider2D>();
			var dragging = handle.AddComponent<gkDraggingHandle>();
			dragging.button = handle.AddComponent<gkButton>();
			handle.AddComponent<LetterMoveSound_DraggingHandle>().areaOffset = 2f;
			handle.transform.position = new Vector3(4f, 0f, 0f);
			handle.SetActive(true);
			var handleSound = handle.GetComponent<LetterMoveSound>();
			// Its default 1 x 1 box gives area 1, and areaOffset 2 raises that to 3.
			Assert.Equal(3f, handleSound.area, 4);
			Assert.False(handleSound.Active);
			// A touch on the handle presses its button, which turns the sound on; ending the touch
			// turns it off again.
			Touch(TouchPhase.Began, handle.transform.position);
			Assert.True(handleSound.Active);
			Touch(TouchPhase.Ended, handle.transform.position);
			Assert.False(handleSound.Active);

			// 0.1 a frame is the same speed as the dragged letter, so the rock reaches the same
			// volume, 0.3.
			Slide(rock.transform, new Vector3(0.1f, 0f, 0f), 30);
			Assert.Equal(0.3f, component.moveSound.audioSourceComponent.volume, 2);
			// The handle moves just as fast but is no longer held, so its volume stays 0.
			Slide(handle.transform, new Vector3(0.1f, 0f, 0f), 30);
			Assert.Equal(0f, handleSound.audioSourceComponent.volume, 2);
		}

		[Fact]
		public void MenuScrollSoundsWithItsItems()
		{
			var menu = new GameObject("Menu");
			// The menu stays inactive until the source, scroll rect and content are wired.
			menu.SetActive(false);
			var scroll = menu.AddComponent<Menu_ScrollViewLetterMoveSound>();
			scroll.audioSourceComponent = menu.AddComponent<AudioSource>();
			scroll.scrollRect = menu.AddComponent<ScrollRect>();
			scroll.scrollRect.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
			// A smoothTime of 0.01 lets the volume settle within the 20 frames.
			scroll.smoothTime = 0.01f;
			var item = Make<Menu_ScrollViewLetterMoveSound_Extern>("Item");
			item.mainController = scroll;
			menu.SetActive(true);
			// One frame after activation lets the scroll sound take its starting positions before
			// any motion is measured.
			EngineHost.Frame();

			// An item moving 10 units a frame (600 a second) and the content 5 (300): 900 of 1500, so 0.6 of the loudest.
			for (int i = 0; i < 20; ++i)
			{
				item.transform.localPosition += new Vector3(0f, 10f, 0f);
				scroll.scrollRect.content.localPosition += new Vector3(0f, 5f, 0f);
				EngineHost.Frame();
			}
			// The asserted 0.012 is 0.6 of a full volume of 0.02.
			Assert.Equal(0.012f, scroll.audioSourceComponent.volume, 3);
			// Twenty still frames bring the volume back to 0.
			EngineHost.Frames(20);
			Assert.Equal(0f, scroll.audioSourceComponent.volume, 3);

			// With no item reporting, the content's own scrolling sounds.
			item.enabled = false;
			// The content alone moves 15 units a frame, 900 a second, which matches the 900 summed
			// above, so the volume is again 0.012.
			for (int i = 0; i < 20; ++i)
			{
				scroll.scrollRect.content.localPosition += new Vector3(0f, 15f, 0f);
				EngineHost.Frame();
			}
			Assert.Equal(0.012f, scroll.audioSourceComponent.volume, 3);
		}

		[Fact]
		public void CartSoundsWithSpeedOnTheGroundAndPitchFollowsTilt()
		{
			// The cart starts at y = 1 over this ground and is lifted to y = 3 later to leave it.
			var ground = Make<BoxCollider2D>("Ground");
			ground.size = new Vector2(20f, 1f);
			var cart = new GameObject("Cart");
			cart.SetActive(false);
			var body = cart.AddComponent<Rigidbody2D>();
			// A kinematic body ignores gravity, so the velocity set below stays as it is.
			body.isKinematic = true;
			var state = cart.AddComponent<CartGroundedState>();
			state.groundedFilter = 1;
			state.sensors = new System.Collections.Generic.List<CartGroundSensor> { cart.AddComponent<CartGroundSensor>() };
			var sound = cart.AddComponent<CartMoveSound>();
			sound.groundedState = state;
			sound.rigidbodyComponent = body;
			sound.audioSource_Loop = cart.AddComponent<AudioSource>();
			// The configured 0.8 serves as the loop's loudest: the loop is silenced on activation
			// and speed scales it from there.
			sound.audioSource_Loop.volume = 0.8f;
			sound.smoothTime = 0.01f;
			var pitch = cart.AddComponent<ControlPitchAccordinglyToRotation>();
			pitch.observedTransform = cart.transform;
			pitch.controlledAudioSource = sound.audioSource_Loop;
			cart.transform.position = new Vector3(0f, 1f, 0f);
			cart.SetActive(true);
			Assert.Equal(0f, sound.audioSource_Loop.volume);

			// 3 units a second is half way from 1 to 5; tilted 5 degrees, half way to the highest pitch (at 10).
			body.velocity = new Vector2(-3f, 0f);
			cart.transform.localEulerAngles = new Vector3(0f, 0f, 5f);
			// Twenty frames let the 0.01 smoothing settle.
			EngineHost.Frames(20);
			Assert.Equal(0.4f, sound.audioSource_Loop.volume, 3);
			Assert.Equal(1.25f, sound.audioSource_Loop.pitch, 3);
			// At y = 3 the cart is off the ground, so the volume drops to 0 despite its speed; 340
			// degrees reads as a 20 degree tilt, past 10, so the pitch holds at its top of 1.5.
			cart.transform.position = new Vector3(0f, 3f, 0f);
			cart.transform.localEulerAngles = new Vector3(0f, 0f, 340f);
			EngineHost.Frames(20);
			Assert.Equal(0f, sound.audioSource_Loop.volume, 3);
			Assert.Equal(1.5f, sound.audioSource_Loop.pitch, 3);
		}
	}
}
