/*
 * On a button click, asks the SceneController singleton to reload the game.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ConfirmRestartDemoButton")]
	public class ConfirmRestartDemoButton : gkUIButtonHandler_OnClick
	{
		protected override void OnButtonEvent()
		{
			SceneController.Instance.ReloadGame();
		}
	}
}
