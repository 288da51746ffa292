/*
 * A serializable list of game objects that are activated or deactivated together.
 */
using System;
using UnityEngine;

namespace selsavio
{
	[Serializable]
	public class ActivationGroup
	{
		// [Members]
		public GameObject[] gameObjects = new GameObject[0];

		// [Methods]
		// onActivated, when given, is called once every game object has been set.
		public void Activate(bool activate, Action onActivated = null)
		{
			if (gameObjects != null)
			{
				for (int i = 0; i < gameObjects.Length; i++)
				{
					if (gameObjects[i] != null)
						gameObjects[i].SetActive(activate);
				}
			}
			if (onActivated != null)
				onActivated();
		}
	}
}
