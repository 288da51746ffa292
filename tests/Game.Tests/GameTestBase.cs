global using LorsaDex;
global using UnityEngine;
global using Xunit;
using System;
using System.IO;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Each test starts from an empty engine and its own PlayerPrefs file, as a fresh run of the game would.
	public abstract class GameTestBase : IDisposable
	{
		protected GameTestBase()
		{
			EngineHost.Reset();
			EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "PlayerPrefs.txt");
		}

		public void Dispose()
		{
			EngineHost.Reset();
			var dir = Path.GetDirectoryName(EngineHost.PlayerPrefsPath);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		internal static T Make<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go.AddComponent<T>();
		}
	}

	// A test that reads what the engine logs as errors (exceptions in messages and coroutines).
	public abstract class LoggedErrorsTestBase : GameTestBase, IDisposable
	{
		protected readonly StringWriter errors = new StringWriter();
		readonly TextWriter stderr = Console.Error;
		protected LoggedErrorsTestBase() { Console.SetError(errors); }
		public new void Dispose() { Console.SetError(stderr); base.Dispose(); }
	}
}
