// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Object with Unity's fake null, destruction at the end of the frame, Instantiate; ScriptableObject; the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;
		readonly int instanceID = nextInstanceID++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override int GetHashCode() { return instanceID; }

		public override bool Equals(object other)
		{
			var o = other as Object;
			if ((object)o == null && other != null)
				return false;
			return this == o;
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Called once when the object is destroyed.
		protected internal virtual void OnDestroyed() { }

		internal virtual void DestroyNow() { MarkDestroyed(); }

		internal void MarkDestroyed()
		{
			if (destroyed)
				return;
			destroyed = true;
			OnDestroyed();
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

		public static T FindObjectOfType<T>() where T : Object
		{
			var all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (var go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (go is T)
					found.Add((T)(Object)go);
				foreach (var c in go.components)
					if (c is T && (!(c is Behaviour) || ((Behaviour)(Object)c).enabled))
						found.Add((T)(Object)c);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var clone = Instantiate(original, parent, false);
			var t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject)
			{
				var so = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
				Cloner.CopyFields(original, so, new Dictionary<object, object>());
				so.name = original.name + "(Clone)";
				return so;
			}
			var sourceGo = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var cloneGo = Cloner.CloneHierarchy(sourceGo, map);
			cloneGo.name = sourceGo.name + "(Clone)";
			Cloner.CopyAllFields(map);
			var src = sourceGo.transform;
			if (parent != null && !instantiateInWorldSpace)
			{
				cloneGo.transform.SetParent(parent, false);
			}
			else
			{
				cloneGo.transform.SetParent(parent, false);
				cloneGo.transform.position = src.position;
				cloneGo.transform.rotation = src.rotation;
			}
			if (cloneGo.transform.parent == null)
				cloneGo.sceneField = SceneManagement.SceneManager.GetActiveScene();
			Engine.Activate(cloneGo);
			return original is GameObject ? (Object)cloneGo : (Object)map[original];
		}
	}

	// Copies a GameObject hierarchy as Instantiate does: serialized fields copied, references inside the hierarchy remapped.
	static class Cloner
	{
		internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var clone = new GameObject(source.name, true);
			Engine.Register(clone);
			clone.activeSelfField = source.activeSelfField;
			clone.tag = source.tag;
			clone.layer = source.layer;
			map[source] = clone;
			for (int i = 0; i < source.components.Count; ++i)
			{
				var c = source.components[i];
				Component copy;
				if (i == 0)
				{
					if (c is RectTransform && !(clone.transform is RectTransform))
						clone.ReplaceTransform(new RectTransform());
					copy = clone.transform;
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					clone.components.Add(copy);
					copy.gameObjectField = clone;
				}
				map[c] = copy;
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			for (int i = 0; i < source.transform.childCount; ++i)
			{
				var child = CloneHierarchy(source.transform.GetChild(i).gameObject, map);
				child.transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		internal static void CopyAllFields(Dictionary<object, object> map)
		{
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
			{
				var c = pair.Key as Component;
				if (c == null || c is Transform)
					continue;
				var copy = (Component)pair.Value;
				if (c is Behaviour)
					((Behaviour)copy).enabledField = ((Behaviour)c).enabledField;
				CopyFields(c, copy, map);
				copy.OnAdded();
			}
		}

		internal static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			bool engineType = IsEngineType(source.GetType());
			for (var t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !IsSerialized(f))
						continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, engineType ? 0 : 1));
				}
			}
		}

		// As Unity's serializer does for a new component: serialized fields of serializable classes, arrays and lists are never null.
		internal static void InitSerializedFields(object target, int depth)
		{
			if (depth > 4 || IsEngineType(target.GetType()))
				return;
			foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var type = f.FieldType;
				if (!IsSerialized(f) || typeof(Object).IsAssignableFrom(type))
					continue;
				var current = f.GetValue(target);
				if (current != null)
				{
					// A value set by a field initializer gets its own unset serializable fields filled too.
					if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string))
						InitSerializedFields(current, depth + 1);
					continue;
				}
				if (type.IsArray && type.GetArrayRank() == 1)
					f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(target, Activator.CreateInstance(type));
				else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string))
				{
					// A class without a parameterless constructor is made without running one, as Unity's serializer does.
					var value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
					InitSerializedFields(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		// The engine's own components keep their state in private fields; the game's are serialized as Unity does.
		static bool IsEngineType(Type type) { return type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); }

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
				return null;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			// A value nested more than six levels deep is shared with the original here rather
			// than copied, unlike Unity, whose serializer goes down to a depth limit of ten
			// levels.
			if (depth == 0 || depth > 6)
				return value;
			var type = value.GetType();
			if (type.IsArray)
			{
				var array = (Array)value;
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; ++i)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f))
						f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			// Here the clone shares any reference value that Unity would not serialize, such as a
			// Dictionary or a class without [Serializable], unlike Unity, where the clone's field
			// keeps what its own initializer gives. A [Serializable] class with no parameterless
			// constructor is shared here too, though Unity copies it.
			return value;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.InitSerializedFields(so, 0);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public abstract class TrackedReference
	{
	}

	public class YieldInstruction
	{
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// [Attributes]

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }

		public AddComponentMenu(string menuName, int order) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class SelectionBaseAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// This stub takes only one required type, unlike Unity's RequireComponent, which also has
		/// constructors taking two or three types.
		/// </summary>
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : System.Attribute
	{
		/// <summary>
		/// The old name is dropped here and no field is ever read under it, unlike Unity, which
		/// keeps it in the attribute's oldName and loads data saved under that name.
		/// </summary>
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}

namespace UnityEngine.Networking
{
	// Stand-in namespace: the scripts name it but use nothing in it.
	static class NetworkingNamespace { }
}

namespace UnityEditor
{
	// Stand-in namespace: the scripts name it under UNITY_EDITOR only.
	static class EditorNamespace { }
}
