using System.Linq;
using LorsaDex;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class StepTests : GameTestBase
	{
		readonly ITestOutputHelper o;
		public StepTests(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Explore()
		{
			var c = GameHost.Boot();
			StepBehaviour_Activation a1 = null, a2 = null;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[11]Forest_Path") return;
				var root = scene.GetRootGameObjects().First(g => g.name == "Chapter");
				a1 = Make<StepBehaviour_Activation>("A1", root.transform);
				a2 = Make<StepBehaviour_Activation>("A2", root.transform);
				var f = typeof(StepBehaviour_ActivityBase).GetField("step", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				f.SetValue(a2, 2);
			};
			EngineHost.Frames(3); GameHost.PlayTransition();
			o.WriteLine(GameHost.Describe());
			c.LaunchChapter(2, 0); GameHost.PlayTransition();
			o.WriteLine(GameHost.Describe());
			var sc = StepController.Instance;
			o.WriteLine($"step {sc.Step} a1 {a1.gameObject.activeSelf} a2 {a2.gameObject.activeSelf}");
			sc.NextStep(); EngineHost.Frames(2);
			o.WriteLine($"step {sc.Step} a1 {a1.gameObject.activeSelf} a2 {a2.gameObject.activeSelf}");
			sc.NextStep(); EngineHost.Frames(2);
			o.WriteLine($"step {sc.Step} a1 {a1.gameObject.activeSelf} a2 {a2.gameObject.activeSelf}");
			o.WriteLine(GameHost.Describe());
		}
	}
}
