/*
 * Keeps exactly one child active: the child whose index is SelectedIndex; every other child is
 * deactivated. Setting the index applies it only when it changes; ForceReset applies the current
 * index again, whatever the children's state.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Activation/ActivationSelector")]
	public class ActivationSelector : MonoBehaviour
	{
		// [Members]
		[SerializeField]
		int selectedIndex = 0;

		// [Properties]
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if (selectedIndex == value)
					return;
				selectedIndex = value;
				UpdateActivation();
			}
		}

		// [Methods]
		public void ForceReset()
		{
			UpdateActivation();
		}

		void Awake()
		{
			UpdateActivation();
		}

		void UpdateActivation()
		{
			// An index outside the children leaves them all inactive.
			for (int i = 0; i < transform.childCount; i++)
			{
				GameObject child = transform.GetChild(i).gameObject;
				bool active = (i == selectedIndex);
				if (child.activeSelf != active)
					child.SetActive(active);
			}
		}
	}
}
