/*
 * Clears the navigator's selection by selecting null whenever the referenced gkButton raises
 * onDown.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator_UnselectWhenUIButtonDisabled")]
	public class gkControlNavigator_UnselectWhenUIButtonDisabled : MonoBehaviour
	{
		public gkButton unselectButton;

		public gkControlNavigator controlNavigator;

		private void Awake()
		{
			// The handler stays attached from Awake to OnDestroy, even while this component is
			// disabled.
			unselectButton.onDown += OnDown;
		}

		private void OnDestroy()
		{
			// Unity's overloaded null check skips unsubscribing once the button is destroyed.
			if (unselectButton != null)
			{
				unselectButton.onDown -= OnDown;
			}
		}

		private void OnDown()
		{
			controlNavigator.Select(null);
		}
	}
}
