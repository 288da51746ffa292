// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// GameObject, Component and Behaviour: components, activation, tags and layers, messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool activeInHierarchyState;
		internal Scene sceneField;
		string tagField = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var type in components)
				if (type == typeof(RectTransform))
					ReplaceTransform(new RectTransform());
			AttachToScene();
			Engine.Activate(this);
			foreach (var type in components)
				if (type != typeof(Transform) && type != typeof(RectTransform))
					AddComponent(type);
		}

		internal GameObject(string name, bool bare)
		{
			this.name = name;
			var t = new Transform();
			t.gameObjectField = this;
			this.components.Add(t);
		}

		internal void AttachToScene()
		{
			sceneField = SceneManager.GetActiveScene();
			Engine.Register(this);
		}

		internal void ReplaceTransform(Transform t)
		{
			var old = (Transform)components[0];
			t.gameObjectField = this;
			t.CopyFrom(old);
			components[0] = t;
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed)
					return false;
				for (var t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfField)
						return false;
				return true;
			}
		}

		/// <summary>
		/// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is stored here, unlike Unity, which throws a UnityException when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get { return tagField; } set { tagField = value; } }

		public Scene scene { get { return transform.root.gameObject.sceneField; } }

		public bool CompareTag(string tag) { return tagField == tag; }

		public void SetActive(bool value)
		{
			if (activeSelfField == value)
				return;
			activeSelfField = value;
			Engine.UpdateActivation(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return transform;
			if (componentType == typeof(RectTransform))
			{
				if (!(transform is RectTransform))
					ReplaceTransform(new RectTransform());
				return transform;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObjectField = this;
			components.Add(c);
			Cloner.InitSerializedFields(c, 0);
			c.OnAdded();
			if (activeInHierarchy)
				Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (var c in components)
				if (!c.destroyed && c is T)
					results.Add((T)(object)c);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			CollectInChildren(results, includeInactive);
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (var c in components)
				if (!c.destroyed && c is T)
					list.Add((T)(object)c);
			var t = transform;
			for (int i = 0; i < t.childCount; ++i)
				t.GetChild(i).gameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null))
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (var t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Messages.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			var t = transform;
			for (int i = 0; i < t.childCount; ++i)
				t.GetChild(i).gameObject.BroadcastMessage(methodName, parameter, options);
		}

		/// <summary>
		/// A name containing '/' is compared here as one whole name, unlike Unity's
		/// GameObject.Find, which reads it as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Engine.AllGameObjects())
				if (go.activeInHierarchy && go.name == name)
					return go;
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			var t = transform;
			for (int i = t.childCount - 1; i >= 0; --i)
				t.GetChild(i).gameObject.DestroyNow();
			Engine.Deactivate(this);
			for (int i = components.Count - 1; i >= 1; --i)
				components[i].DestroyNow();
			if (t.parent != null)
				t.parent.children.Remove(t);
			Engine.Unregister(this);
			t.MarkDestroyed();
			MarkDestroyed();
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }

		public Transform transform { get { return gameObjectField.transform; } }

		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		// Called once the component is on its GameObject, before Awake.
		protected internal virtual void OnAdded() { }

		public bool CompareTag(string tag) { return gameObjectField.CompareTag(tag); }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }

		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }

		public void GetComponents<T>(List<T> results) { gameObjectField.GetComponents(results); }

		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { gameObjectField.GetComponentsInChildren(includeInactive, results); }

		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }

		public T[] GetComponentsInParent<T>() { return gameObjectField.GetComponentsInParent<T>(); }

		public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObjectField.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }

		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }

		public void BroadcastMessage(string methodName) { gameObjectField.BroadcastMessage(methodName); }

		public void BroadcastMessage(string methodName, object parameter) { gameObjectField.BroadcastMessage(methodName, parameter); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectField.BroadcastMessage(methodName, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObjectField.BroadcastMessage(methodName, parameter, options); }

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses to destroy the Transform and logs an error saying to destroy the GameObject
			// instead.
			if (this is Transform)
			{
				gameObjectField.DestroyNow();
				return;
			}
			Engine.Deactivate(this);
			Engine.CallDestroy(this);
			gameObjectField.components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value)
					return;
				enabledField = value;
				if (gameObjectField != null && !destroyed && gameObjectField.activeInHierarchy)
				{
					if (value)
						Engine.Activate(this);
					else
						Engine.Deactivate(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return !destroyed && enabledField && gameObjectField.activeInHierarchy; } }
	}
}
