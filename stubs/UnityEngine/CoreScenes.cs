// Stand-in for Unity's engine API (UnityEngine.SceneManagement): not Unity's code; plain behaviour for running the game's scripts here.
// Scenes are not written: a loaded scene starts empty (a host may fill it from sceneLoaded). LoadScene completes at the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int handle;

		internal Scene(int handle) { this.handle = handle; }

		SceneManager.SceneData Data { get { SceneManager.SceneData d; SceneManager.scenes.TryGetValue(handle, out d); return d; } }

		public string name { get { var d = Data; return d == null ? null : d.name; } }

		/// <summary>
		/// The path is the scene's name here, unlike Unity, which gives the path of the scene asset
		/// in the project.
		/// </summary>
		public string path { get { var d = Data; return d == null ? null : d.name; } }

		public bool isLoaded { get { var d = Data; return d != null && d.loaded; } }

		public bool IsValid() { return Data != null; }

		public GameObject[] GetRootGameObjects()
		{
			var roots = new List<GameObject>();
			foreach (var go in Engine.AllGameObjects())
				if (go.transform.parent == null && go.sceneField.handle == handle && !go.destroyed)
					roots.Add(go);
			return roots.ToArray();
		}

		public override int GetHashCode() { return handle; }

		public override bool Equals(object other) { return other is Scene && ((Scene)other).handle == handle; }

		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }

		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
	}

	public static class SceneManager
	{
		internal class SceneData
		{
			public string name;
			public bool loaded;
		}

		internal static readonly Dictionary<int, SceneData> scenes = new Dictionary<int, SceneData>();
		static readonly List<int> pending = new List<int>();
		static int nextHandle = 1;
		static Scene activeScene;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return scenes.Count; } }

		public static Scene GetActiveScene()
		{
			if (!activeScene.IsValid())
				activeScene = CreateScene("", true);
			return activeScene;
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded)
				return false;
			activeScene = scene;
			return true;
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (var pair in scenes)
				if (pair.Value.name == name)
					return new Scene(pair.Key);
			return new Scene(0);
		}

		public static Scene GetSceneAt(int index)
		{
			var handles = new List<int>(scenes.Keys);
			return new Scene(handles[index]);
		}

		static Scene CreateScene(string name, bool loaded)
		{
			var handle = nextHandle++;
			scenes[handle] = new SceneData { name = name, loaded = loaded };
			return new Scene(handle);
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.sceneField = scene; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var handle in new List<int>(scenes.Keys))
					UnloadScene(new Scene(handle));
			var scene = CreateScene(sceneName, false);
			pending.Add(scene.handle);
		}

		// Called by the engine at the start of a frame: the scenes asked for in the last frame are loaded.
		internal static void CompleteLoads()
		{
			foreach (var handle in pending.ToArray())
			{
				pending.Remove(handle);
				SceneData d;
				if (!scenes.TryGetValue(handle, out d))
					continue;
				d.loaded = true;
				if (!activeScene.IsValid())
					activeScene = new Scene(handle);
				if (sceneLoaded != null)
					sceneLoaded(new Scene(handle), LoadSceneMode.Additive);
			}
		}

		public static bool UnloadScene(string sceneName)
		{
			var scene = GetSceneByName(sceneName);
			return scene.IsValid() && UnloadScene(scene);
		}

		public static bool UnloadScene(Scene scene)
		{
			if (!scene.IsValid())
				return false;
			foreach (var root in scene.GetRootGameObjects())
				root.DestroyNow();
			scenes.Remove(scene.handle);
			pending.Remove(scene.handle);
			if (activeScene == scene)
			{
				activeScene = new Scene(0);
				foreach (var pair in scenes)
					if (pair.Value.loaded)
					{
						activeScene = new Scene(pair.Key);
						break;
					}
			}
			return true;
		}

		internal static void Reset()
		{
			scenes.Clear();
			pending.Clear();
			activeScene = new Scene(0);
			sceneLoaded = null;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
