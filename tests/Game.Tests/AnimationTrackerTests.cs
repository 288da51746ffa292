using System.Collections.Generic;
using System.Linq;
using AnimationTracker;
using Player;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class AnimationTrackerTests : GameTestBase
	{
		// A trigger controller over `count` windows (children tagged "Window", active as a scene holds them).
		static ActivationGroupTriggerController MakeWindows(Transform parent, int count, out List<GameObject> windows)
		{
			var go = new GameObject("Windows");
			windows = new List<GameObject>();
			for (int i = 0; i < count; ++i)
			{
				var window = new GameObject("Window " + i) { tag = "Window" };
				window.transform.SetParent(go.transform, false);
				windows.Add(window);
			}
			go.SetActive(true);
			var controller = go.AddComponent<ActivationGroupTriggerController>();
			controller.AutoFill();
			controller.probabilityLaw = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
			go.transform.SetParent(parent, false);
			return controller;
		}

		[Fact]
		public void J38_AnimationPartsStartAndRestartWithTheirScene()
		{
			ActivationGroupTriggerController trigger = null;
			List<GameObject> windows = null;
			AnimatorController door = null;
			StartChapter(2, root =>
			{
				trigger = MakeWindows(root, 2, out windows);
				var go = new GameObject("Door");
				go.SetActive(false);
				go.transform.SetParent(root, false);
				door = go.AddComponent<AnimatorController>();
				door.animator = go.AddComponent<Animator>();
				go.SetActive(true);
			});

			// The scene's first start shuts the windows; the trigger opens them all at once (no delays).
			Assert.All(windows, w => Assert.False(w.activeSelf));
			trigger.trigger = true;
			door.play = true;
			EngineHost.Frames(30);
			Assert.All(windows, w => Assert.True(w.activeSelf));
			Assert.Equal(1f, door.animator.speed);
			Assert.True(door.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f);

			// Restarting the chapter starts the scene again: the parts go back to how the scene began.
			SceneController.Instance.RestartChapter();
			GameHost.PlayTransition();
			Assert.All(windows, w => Assert.False(w.activeSelf));
			Assert.False(trigger.trigger);
			Assert.False(door.play);
			Assert.Equal(0f, door.animator.speed);
			Assert.Equal(0f, door.animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
		}

		[Fact]
		public void J38_DelayedActivationKeepsToProbabilityAndCount()
		{
			var trigger = MakeWindows(null, 6, out var windows);
			trigger.SendMessage("OnStartLevel", true);
			trigger.callDelayMin = 0.5f;
			trigger.callDelayMax = 1f;
			trigger.activationProbability = 1f;
			trigger.maxActivationCount = 4;
			trigger.trigger = true;
			EngineHost.RunFor(0.4f);
			Assert.All(windows, w => Assert.False(w.activeSelf));
			EngineHost.RunFor(0.7f);
			// Every draw passes, so the first four open, each within the delays.
			Assert.Equal(new[] { true, true, true, true, false, false }, windows.Select(w => w.activeSelf));

			// No draw passes a probability of 0.
			trigger.SendMessage("OnStartLevel", false);
			trigger.activationProbability = 0f;
			trigger.trigger = true;
			EngineHost.RunFor(1.5f);
			Assert.All(windows, w => Assert.False(w.activeSelf));
		}

		// As the group's clip does when the scene starts again: it stops playing, then restarts.
		static void Restart(PhysicalGroup group)
		{
			group.play = false;
			EngineHost.Frame();
			group.RuntimeRestart();
		}

		[Fact]
		public void J38_PhysicalGroupRecordsATakeAndPlaysItBack()
		{
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			var rig = new GameObject("Rig");
			rig.SetActive(false);
			var body = Make<Rigidbody>("Crate", rig.transform);
			var recorder = rig.AddComponent<PositionsRecorder>();
			recorder.record = true;
			recorder.recordAsset = ScriptableObject.CreateInstance<PositionsRecords>();
			recorder.recordInput.transforms.Add(body.transform);
			var group = rig.AddComponent<PhysicalGroup>();
			group.simulationMode = PhysicalGroup.SimulationMode.Baked;
			group.recorder = recorder;
			group.dynamicBodies.Add(body);
			rig.SetActive(true);
			Assert.True(body.isKinematic);

			// Two takes: the second, thrown sideways, replaces the first.
			group.play = true;
			EngineHost.Frames(20);
			Restart(group);
			body.velocity = new Vector3(3f, 0f, 1f);
			group.play = true;
			var take = new List<Vector3>();
			for (int i = 0; i < 20; ++i)
			{
				EngineHost.Frame();
				take.Add(body.transform.localPosition);
			}
			Assert.True(take[19].y < -0.3f && take[19].x > 0.5f);

			// Played back: the body, now kinematic, follows the take frame by frame.
			recorder.record = false;
			Restart(group);
			Assert.Equal(Vector3.zero, body.transform.localPosition);
			group.play = true;
			for (int i = 0; i < 20; ++i)
			{
				EngineHost.Frame();
				Assert.True((take[i] - body.transform.localPosition).magnitude < 1e-4f, i + ": " + take[i] + " != " + body.transform.localPosition);
			}
			Assert.True(body.isKinematic);
		}

		[Fact]
		public void J38_SmoothFollowEasesItsAxesAndRestartsWhereItBegan()
		{
			var follow = Make<SmoothFollowPosition>("Follow");
			follow.master = new GameObject("Master").transform;
			follow.slave = new GameObject("Slave").transform;
			follow.SendMessage("OnStartLevel", true);
			follow.play = true;
			follow.master.position = new Vector3(5f, 2f, 0f);
			EngineHost.RunFor(3f);
			Near(new Vector3(0f, 2f, 0f), follow.slave.position);

			// Stopped, it leaves x, which it does not follow, to whatever else moves the slave.
			follow.play = false;
			EngineHost.Frame();
			follow.slave.position = new Vector3(1f, 2f, 0f);
			EngineHost.RunFor(1f);
			Near(new Vector3(1f, 2f, 0f), follow.slave.position);

			// Each restart of its scene puts the slave back where it began.
			follow.SendMessage("OnStartLevel", false);
			Assert.Equal(Vector3.zero, follow.slave.localPosition);
		}
	}
}
