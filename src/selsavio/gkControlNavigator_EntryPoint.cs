/*
 * Selects the entry control on the referenced navigator each time this component is enabled. Other
 * code can also ask for that selection through EntryPointSelectionIfEnabled.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator_EntryPoint")]
	public class gkControlNavigator_EntryPoint : MonoBehaviour
	{
		public gkControlNavigator_Control entryControl;

		public gkControlNavigator controlNavigator;

		public void EntryPointSelectionIfEnabled()
		{
			// Calls made while this component is inactive or disabled do nothing.
			if (base.isActiveAndEnabled)
			{
				EntryPointSelection();
			}
		}

		private void OnEnable()
		{
			EntryPointSelection();
		}

		private void EntryPointSelection()
		{
			controlNavigator.Select(entryControl);
		}
	}
}
