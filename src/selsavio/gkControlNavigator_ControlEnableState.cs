/*
 * Holds one enable flag, true by default, that other components may overwrite.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator_ControlEnableState")]
	public class gkControlNavigator_ControlEnableState : MonoBehaviour
	{
		public bool isEnabled = true;
	}
}
