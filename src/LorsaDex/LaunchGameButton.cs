/*
 * Asks the scene controller singleton to launch the game when the button is clicked.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LaunchGameButton")]
	public class LaunchGameButton : selsavio.gkButtonHandler_OnClick
	{
		protected override void OnButtonEvent ()
		{
			SceneController.Instance.LaunchGame();
		}
	}
}
