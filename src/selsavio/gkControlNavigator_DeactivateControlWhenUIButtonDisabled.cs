/*
 * Every LateUpdate, turns the control's game object on or off to match whether the UI button is
 * interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace selsavio
{
	[AddComponentMenu("GK/Input/gkControlNavigator_DeactivateControlWhenUIButtonDisabled")]
	public class gkControlNavigator_DeactivateControlWhenUIButtonDisabled : MonoBehaviour
	{
		public Button uiButton;

		public gkControlNavigator_Control control;

		public void UpdateActivation()
		{
			// IsInteractable also honours parent CanvasGroup settings, not only the button's own
			// flag.
			control.gameObject.SetActive(uiButton.IsInteractable());
		}

		private void LateUpdate()
		{
			UpdateActivation();
		}
	}
}
