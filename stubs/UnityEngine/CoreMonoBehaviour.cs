// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// MonoBehaviour with Unity's life cycle, Invoke, coroutines and messages found by name on the most derived class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awakened, enableCalled, started;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking() { return Engine.invokes.Exists(i => i.owner == this); }

		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!isActiveAndEnabled && !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
			var routine = (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null);
			var c = StartCoroutine(routine);
			if (c != null)
				c.methodName = methodName;
			return c;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Engine.coroutines.ToArray())
				if (c.owner == this && c.root == routine)
					c.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Engine.coroutines.ToArray())
				if (c.owner == this && c.methodName == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines.ToArray())
				if (c.owner == this)
					c.Stop();
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal string methodName;
		internal bool done;
		object waitFor;
		float resumeTime;
		int lastStepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.root = routine;
		}

		internal void Stop()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done)
				return false;
			if (waitFor is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (waitFor is WaitForSeconds)
				return Time.time >= resumeTime;
			if (waitFor is Coroutine)
				return ((Coroutine)waitFor).done;
			return lastStepFrame != Time.frameCount;
		}

		internal void Step()
		{
			lastStepFrame = Time.frameCount;
			bool more;
			try
			{
				more = root.MoveNext();
			}
			catch (Exception e)
			{
				Stop();
				Debug.LogException(e);
				return;
			}
			if (!more)
			{
				Stop();
				return;
			}
			waitFor = root.Current;
			if (waitFor is WaitForSeconds)
				resumeTime = Time.time + ((WaitForSeconds)waitFor).seconds;
			else if (waitFor is IEnumerator)
				waitFor = owner.StartCoroutine((IEnumerator)waitFor);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Finds a message on the most derived class that declares it, private ones too, as Unity does.
	static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					var count = m.GetParameters().Length;
					if (count == 0)
						none = m;
					else if (count == 1)
						one = m;
				}
				if (none != null || one != null)
				{
					found = argCount == 1 ? (one ?? none) : (none ?? one);
					break;
				}
			}
			cache[key] = found;
			return found;
		}

		// Calls the message if the object has it; true when it was found.
		internal static bool Send(object target, string name, object value)
		{
			var m = Find(target.GetType(), name, 1);
			if (m == null)
				return false;
			var result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			if (result is IEnumerator && target is MonoBehaviour)
				((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return true;
		}

		internal static bool Call(object target, string name)
		{
			var m = Find(target.GetType(), name, 0);
			if (m == null || m.GetParameters().Length != 0)
				return false;
			object result;
			try
			{
				result = m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator && target is MonoBehaviour)
				((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return true;
		}
	}

	// The engine's loop: registered objects, activation, frames, invokes, coroutines and destruction.
	static class Engine
	{
		internal class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static float fixedTimeAccumulated;

		internal static void Register(GameObject go) { gameObjects.Add(go); }

		internal static void Unregister(GameObject go) { gameObjects.Remove(go); }

		internal static GameObject[] AllGameObjects() { return gameObjects.ToArray(); }

		internal static void ScheduleDestroy(Object obj, float time) { toDestroy.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (var c in go.components.ToArray())
				if (!c.destroyed && go.activeInHierarchy)
					Activate(c);
			var t = go.transform;
			foreach (var child in t.children.ToArray())
				Activate(child.gameObject);
		}

		internal static void Activate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (!mb.awakened)
			{
				mb.awakened = true;
				behaviours.Add(mb);
				Messages.Call(mb, "Awake");
			}
			if (!mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy && !mb.enableCalled)
			{
				mb.enableCalled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		internal static void UpdateActivation(GameObject go)
		{
			if (go.activeInHierarchy)
				Activate(go);
			else
				Deactivate(go);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.StopAllCoroutines();
					Deactivate(mb);
				}
			}
			foreach (var child in go.transform.children.ToArray())
				Deactivate(child.gameObject);
		}

		internal static void Deactivate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && mb.enableCalled)
			{
				mb.enableCalled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void CallDestroy(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null)
				return;
			mb.StopAllCoroutines();
			mb.CancelInvoke();
			if (mb.awakened)
				Messages.Call(mb, "OnDestroy");
			behaviours.Remove(mb);
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var mb in behaviours.ToArray())
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled)
						continue;
					mb.started = true;
					any = true;
					Messages.Call(mb, "Start");
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					Messages.Call(mb, message);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
				if (c.Ready(endOfFrame))
					c.Step();
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i))
					continue;
				if (i.repeat > 0f)
					i.time += i.repeat;
				else
					invokes.Remove(i);
				if (!i.owner.destroyed)
					Messages.Call(i.owner, i.method);
			}
		}

		static void RunDestroys()
		{
			foreach (var pair in toDestroy.ToArray())
			{
				if (pair.Value > Time.time)
					continue;
				toDestroy.Remove(pair);
				pair.Key.DestroyNow();
			}
		}

		internal static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += deltaTime;
			SceneManagement.SceneManager.CompleteLoads();
			RunStarts();
			// The frame's time has no cap here, unlike Unity, which limits Time.deltaTime to
			// Time.maximumDeltaTime. So one long frame can run many FixedUpdate steps here: a 1
			// second frame with a fixed step of 0.02 runs 50 of them.
			fixedTimeAccumulated += Time.deltaTime;
			var frameDelta = Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedTimeAccumulated >= Time.fixedDeltaTime)
			{
				fixedTimeAccumulated -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Rigidbody2D.Simulate(Time.fixedDeltaTime);
				Rigidbody.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			RunStarts();
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			Animator.UpdateAll(Time.deltaTime);
			CallAll("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		internal static void Reset()
		{
			foreach (var go in gameObjects.ToArray())
				if (go.transform.parent == null)
					go.DestroyNow();
			gameObjects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			fixedTimeAccumulated = 0f;
		}
	}
}
