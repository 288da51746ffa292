using System;
using System.Linq;
using System.Reflection;
using LorsaDex;
using Player;
using UniAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// A chapter scene started by the game, with the touch routing and the letters' managers that a puzzle scene holds.
	public abstract class PuzzleTestBase : GameTestBase
	{
		// Boots the game and launches "[11]Forest_Path" with the given step count; fill puts the puzzle under its step controller.
		protected static StepController Chapter(int stepCount, Action<Transform> fill)
		{
			var controller = GameHost.Boot();
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[11]Forest_Path")
					return;
				var root = scene.GetRootGameObjects().First(r => r.name == "Chapter").transform;
				root.GetComponent<StepController>().StepCount = stepCount;
				var camera = Make<Camera>("Main Camera", root);
				camera.tag = "MainCamera";
				camera.orthographic = true;
				camera.transform.position = new Vector3(0f, 0f, -10f);
				var area = Make<ScreenClickArea>("Touch", root);
				area.gameObject.AddComponent<PuzzleManager>().screenEvent = area;
				var managers = Make<AudioManager>("Managers", root).gameObject;
				managers.AddComponent<SoundNormaliser>();
				managers.AddComponent<ColliderSkinManager>();
				var sounds = managers.AddComponent<LetterSoundManager>();
				sounds.move.sound = AudioClip.Create("move", 44100, 1, 44100, false);
				sounds.move.audioSourceModel = managers.AddComponent<AudioSource>();
				fill(root);
			};
			EngineHost.Frames(3);
			GameHost.PlayTransition();
			controller.LaunchChapter(2, 0);
			GameHost.PlayTransition();
			GameHost.PlayInterlude();
			return StepController.Instance;
		}

		// A word laid out in the editor (both states saved where it stands, letters 1 unit apart around the given point)
		// that the step controller assembles at step 1; the caller activates it.
		protected static LetterCluster Word(Transform parent, Vector2 at, int letters)
		{
			EngineHost.SetPlaying(false);
			var cluster = Make<LetterCluster>("Word", parent);
			cluster.gameObject.SetActive(false);
			cluster.transform.position = at;
			for (int i = 0; i < letters; ++i)
			{
				var letter = Make<BoxCollider2D>("Letter" + i, cluster.transform);
				letter.size = new Vector2(0.8f, 0.8f);
				letter.transform.localPosition = new Vector2(i - (letters - 1) / 2f, 0f);
				letter.gameObject.AddComponent<Letter>();
			}
			cluster.State = LetterCluster.EState.Assembled;
			cluster.State = LetterCluster.EState.Disassembled;
			EngineHost.SetPlaying(true);
			cluster.stepAtWhichToAssemble = 0;
			cluster.disableMastermind = true;
			cluster.assembleTransition.letterMovement.duration = 0.1f;
			return cluster;
		}

		protected static T Box<T>(string name, Transform parent, Vector2 at, Vector2 size) where T : Component
		{
			var box = Make<BoxCollider2D>(name, parent);
			box.size = size;
			box.transform.position = at;
			return box.gameObject.AddComponent<T>();
		}

		// Serialized private fields, as a scene holds them.
		protected static T Set<T>(T target, string field, object value)
		{
			for (var t = target.GetType(); ; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return target;
				}
			}
		}

		// A finger on the screen where the world point is, for one frame.
		protected static void Touch(TouchPhase phase, Vector3 world)
		{
			EngineHost.SetTouches(new Touch { fingerId = 0, phase = phase, position = Camera.main.WorldToScreenPoint(world) });
			EngineHost.Frame();
			if (phase == TouchPhase.Ended)
				EngineHost.SetTouches();
		}

		protected static void Tap(Vector3 world)
		{
			Touch(TouchPhase.Began, world);
			Touch(TouchPhase.Ended, world);
		}
	}

	public class CoconutTests : PuzzleTestBase
	{
		// A coconut of two kinematic pieces, hanging kinematic from the tree, with a touch zone.
		static Coconut MakeCoconut(Transform tree, Vector2 at)
		{
			var coconut = Box<Coconut>("Coconut", tree, at, new Vector2(0.5f, 0.5f));
			coconut.gameObject.AddComponent<BoxCollider>();
			coconut.gameObject.AddComponent<Rigidbody>();
			for (int i = 0; i < 2; ++i)
			{
				var piece = Make<Rigidbody>("Piece" + i, coconut.transform);
				piece.isKinematic = true;
				piece.gameObject.AddComponent<BoxCollider>().enabled = false;
				piece.gameObject.AddComponent<SpriteRenderer>();
			}
			return coconut;
		}

		static Rigidbody Body(Component c) { return c.GetComponent<Rigidbody>(); }

		[Fact]
		public void J33_TapsDropCoconutsAndBurstThemThenTheCountGoesOn()
		{
			CoconutManager tree = null;
			Coconut first = null, second = null;
			var steps = Chapter(3, root =>
			{
				tree = Box<CoconutManager>("Tree", root, new Vector2(0f, 0f), new Vector2(1f, 4f));
				tree.gameObject.AddComponent<CoconutFallCounter>();
				first = MakeCoconut(tree.transform, new Vector2(-1f, 2f));
				second = MakeCoconut(tree.transform, new Vector2(1f, 2f));
				tree.coconuts.Add(first);
				tree.coconuts.Add(second);
			});
			Assert.Equal(1, steps.Step);
			Assert.True(Body(first).isKinematic);
			Assert.False(first.GetComponent<BoxCollider>().enabled);

			Tap(Vector2.zero);
			EngineHost.RunFor(0.2f);
			Assert.False(Body(first).isKinematic);
			Assert.True(first.GetComponent<BoxCollider>().enabled);
			Assert.True(first.transform.position.y < 2f);
			Assert.True(Body(second).isKinematic);

			Body(first).isKinematic = true; // landed
			Tap(first.transform.position);
			Assert.True(first.HadExplode);
			Assert.False(first.GetComponent<BoxCollider>().enabled);
			foreach (var piece in first.GetComponentsInChildren<Rigidbody>().Skip(1))
			{
				Assert.False(piece.isKinematic);
				Assert.True(piece.GetComponent<BoxCollider>().enabled);
				Assert.True(piece.velocity.y > 0f);
			}
			Assert.Equal(1, steps.Step);

			Tap(Vector2.zero);
			Assert.False(Body(second).isKinematic);
			Body(second).isKinematic = true;
			Tap(second.transform.position);
			Assert.Equal(2, steps.Step);
		}

		[Fact]
		public void MovableTreeDropsOnALetterPressNotOnATap()
		{
			CoconutManager tree = null;
			Coconut coconut = null;
			Chapter(3, root =>
			{
				var word = Word(root, new Vector2(0f, -2f), 3);
				word.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
				tree = word.gameObject.AddComponent<CoconutManager>();
				tree.isOnMovableTree = true;
				coconut = MakeCoconut(tree.transform, new Vector2(1f, 2f));
				tree.coconuts.Add(coconut);
				word.gameObject.SetActive(true);
			});
			Tap(new Vector2(0f, -0.5f));
			Assert.True(Body(coconut).isKinematic);
			Tap(new Vector2(-1f, -2f));
			Assert.False(Body(coconut).isKinematic);
			Assert.Empty(tree.coconuts);
		}

		// A burst needs a short touch that stays still; a long press does nothing, and does not spoil the next tap.
		[Fact]
		public void QuickStillTapBurstsTheCoconutALongPressDoesNot()
		{
			OnTouchExplodeCoconut coconut = null;
			Chapter(3, root =>
			{
				coconut = Box<OnTouchExplodeCoconut>("Coconut", root, new Vector2(2f, -2f), new Vector2(0.5f, 0.5f));
				var body = coconut.gameObject.AddComponent<Rigidbody>();
				body.isKinematic = true;
				body.useGravity = false;
			});
			var at = coconut.transform.position;
			Touch(TouchPhase.Began, at);
			Touch(TouchPhase.Stationary, at);
			EngineHost.RunFor(0.6f);
			Touch(TouchPhase.Ended, at);
			EngineHost.RunFor(1f);
			Assert.True(Body(coconut).isKinematic);

			Tap(at);
			Assert.False(Body(coconut).isKinematic);
			var launch = Body(coconut).velocity.y;
			Assert.True(launch > 0f);
			EngineHost.RunFor(0.3f);
			Assert.True(Body(coconut).velocity.y > launch);
		}
	}
}
