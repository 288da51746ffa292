/*
 * One place the control navigator can select. Controls are linked to their left and right
 * neighbours and may group child controls: selecting a group selects its last selected child (or
 * its first selectable one). A control is selectable while its object is active and its
 * gkControlNavigator_ControlEnableState, if any, is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator_Control")]
	public class gkControlNavigator_Control : MonoBehaviour
	{
		// [Members]
		public List<gkControlNavigator_Control> children = new List<gkControlNavigator_Control>();

		public gkControlNavigator_Control left;
		public gkControlNavigator_Control right;

		gkControlNavigator_Control lastSelectedChildControl;

		// [Properties]
		public gkControlNavigator_Control LastSelectedChildControl
		{
			get { return lastSelectedChildControl; }
			set { lastSelectedChildControl = value; }
		}

		public bool Selectable
		{
			get
			{
				if (!gameObject.activeInHierarchy)
				{
					return false;
				}
				gkControlNavigator_ControlEnableState enableState = GetComponent<gkControlNavigator_ControlEnableState>();
				return enableState == null || enableState.isEnabled;
			}
		}

		// [Methods]
		// The child a selection of this group goes to, or null when no child is selectable.
		public gkControlNavigator_Control ChildToSelect()
		{
			if (lastSelectedChildControl != null && lastSelectedChildControl.Selectable && children.Contains(lastSelectedChildControl))
			{
				return lastSelectedChildControl;
			}
			foreach (gkControlNavigator_Control child in children)
			{
				if (child != null && child.Selectable)
				{
					return child;
				}
			}
			return null;
		}

		// The nearest selectable control on the given side, skipping the ones that cannot be selected.
		public gkControlNavigator_Control Neighbour(bool toRight)
		{
			gkControlNavigator_Control neighbour = toRight ? right : left;
			while (neighbour != null && neighbour != this && !neighbour.Selectable)
			{
				neighbour = toRight ? neighbour.right : neighbour.left;
			}
			return neighbour == this ? null : neighbour;
		}
	}
}
