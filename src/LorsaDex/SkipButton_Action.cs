/*
 * Button handler that calls SceneController.Instance.Skip when clicked.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SkipButton_Action")]
	public class SkipButton_Action : gkUIButtonHandler_OnClick
	{
		protected override void	OnButtonEvent()
		{
			SceneController.Instance.Skip();
		}
	}	
}
