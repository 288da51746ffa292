/*
 * Every frame after all updates, sets the referenced gkControlNavigator_ControlEnableState's flag
 * from how many listed game objects are active in the hierarchy. The test is either all of them or
 * at least one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator_BindEnableStateToGameObjectActivation")]
	public class gkControlNavigator_BindEnableStateToGameObjectActivation : MonoBehaviour
	{
		public enum ECondition
		{
			AtLeastOneActive,
			AllActive
		}

		public gkControlNavigator_ControlEnableState controlEnableState;

		public List<GameObject> gameObjects;

		public ECondition condition;

		private void LateUpdate()
		{
			controlEnableState.isEnabled = MustEnable();
		}

		private bool MustEnable()
		{
			switch (condition)
			{
				case ECondition.AllActive:
					foreach (var gameObject in gameObjects)
					{
						if (!gameObject.activeInHierarchy)
						{
							return false;
						}
					}
					// An empty list also ends here, so AllActive with no objects enables the
					// control.
					return true;
				case ECondition.AtLeastOneActive:
				// Any other enum value gets the at-least-one test.
				default:
					foreach (var gameObject in gameObjects)
					{
						if (gameObject.activeInHierarchy)
						{
							return true;
						}
					}
					// An empty list or no active object disables the control.
					return false;
			}
		}
	}
}
