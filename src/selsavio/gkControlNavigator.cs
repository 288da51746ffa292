/*
 * Keeps the selected control and moves the selection left and right when the mapped input buttons
 * go down. Selecting a group goes down to a child; a move with no neighbour on that side goes on
 * from the group. Every group on the way records the selected child as its last selected one.
 * Select(null) clears the selection, and a selected control that stops being selectable is
 * unselected.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator")]
	public class gkControlNavigator : MonoBehaviour
	{
		// [Members]
		public gkInputButtonMapping leftButton;
		public gkInputButtonMapping rightButton;

		gkControlNavigator_Control selectedControl;

		// [Properties]
		public gkControlNavigator_Control SelectedControl
		{
			get { return selectedControl; }
		}

		// [Methods]
		public void Select(gkControlNavigator_Control control)
		{
			while (control != null && control.children.Count > 0)
			{
				gkControlNavigator_Control child = control.ChildToSelect();
				if (child == null)
				{
					break;
				}
				control = child;
			}

			selectedControl = control;

			gkControlNavigator_Control selectedChild = control;
			gkControlNavigator_Control group = FindGroup(control);
			while (group != null)
			{
				group.LastSelectedChildControl = selectedChild;
				selectedChild = group;
				group = FindGroup(group);
			}
		}

		void Update()
		{
			if (selectedControl != null && !selectedControl.Selectable)
			{
				Select(null);
			}
			if (selectedControl == null)
			{
				return;
			}

			if (leftButton != null && leftButton.GetButtonDown())
			{
				Move(false);
			}
			else if (rightButton != null && rightButton.GetButtonDown())
			{
				Move(true);
			}
		}

		void Move(bool toRight)
		{
			for (gkControlNavigator_Control control = selectedControl; control != null; control = FindGroup(control))
			{
				gkControlNavigator_Control neighbour = control.Neighbour(toRight);
				if (neighbour != null)
				{
					Select(neighbour);
					return;
				}
			}
		}

		// The group whose children hold the control, or null.
		static gkControlNavigator_Control FindGroup(gkControlNavigator_Control control)
		{
			if (control == null)
			{
				return null;
			}
			foreach (gkControlNavigator_Control group in FindObjectsOfType<gkControlNavigator_Control>())
			{
				if (group.children.Contains(control))
				{
					return group;
				}
			}
			return null;
		}
	}
}
