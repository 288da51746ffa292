/*
 * Opens the assigned restart-demo menu when the UI button's click event fires.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/RestartDemoButton")]
	public class RestartDemoButton : gkUIButtonHandler_OnClick
	{
        public RestartDemoMenuController menuController;

		protected override void OnButtonEvent()
		{
            menuController.Open();
		}
	}
}
