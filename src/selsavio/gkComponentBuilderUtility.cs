/*
 * Component creation helpers.
 */
using UnityEngine;

namespace selsavio
{
	public static class gkComponentBuilderUtility
	{
		// [Methods]
		// A new child game object of parent, at its origin, holding a new T.
		public static T BuildComponent<T>(string name, Transform parent) where T : Component
		{
			GameObject gameObject = new GameObject(name);
			gameObject.transform.SetParent(parent, false);
			return gameObject.AddComponent<T>();
		}

		public static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
				component = gameObject.AddComponent<T>();
			return component;
		}
	}
}
