/*
 * Closes the assigned restart-demo menu when the button's click event fires.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CloseDemoMenuButton")]

	public class CloseDemoMenuButton : gkButtonHandler_OnClick 
	{
        public RestartDemoMenuController menuController;

		protected override void OnButtonEvent()
		{
			menuController.Close();
		}
	}
}
