using System;
using System.IO;
using UnityEngine;
using Xunit;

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

		protected static T Make<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go.AddComponent<T>();
		}
	}
}
