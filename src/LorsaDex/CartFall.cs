/*
 * Puts the cart back where it started after a fall. Awake records the cart's starting position and
 * rotation. CartFallTrigger calls NotifyFall, which runs RestartLevel now or after a delay.
 * RestartLevel starts a fade transition, and the fade calls OnRestart to put the cart back and
 * give control back to the player.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CartFall")]
	public class CartFall : MonoBehaviour
	{
		#region Exposed
		[SerializeField]
		public gkDragging_Pull_Joint2D puller = null;
		[SerializeField]
		public float restartDelay = 1.0f;
		[SerializeField]
		public PanCamera panCamera = null;
		#endregion
		#region Internal use
		private Vector3 savePosition = Vector3.zero;
		private Quaternion saveRotation = Quaternion.identity;
		#endregion
		#region Query
		public void NotifyFall()
		{
			// An exact zero delay restarts at once. Any other value schedules the restart with
			// Invoke, which looks the method up by its name string, so renaming RestartLevel
			// breaks this call.
			if (restartDelay == 0.0f)
			{
				RestartLevel();
			}
			else
			{
				Invoke("RestartLevel", restartDelay);
			}
		}
		#endregion
		#region MonoBehaviour
		private void Awake()
		{
			savePosition = transform.position;
			saveRotation = transform.rotation;
		}
		#endregion
		#region Internal use
		private void RestartLevel()
		{
			// Dragging stays disabled for the whole fade. OnRestart turns it back on.
			puller.draggingHandle.button.enabled = false;
			MenuTransitionController.Instance.LaunchTransition(
				OnRestart,
				null,
				MenuTransitionController.ETransitionType.FadeOutThenIn,
				false
			);
		}
		private void OnRestart()
		{
			puller.draggingHandle.button.enabled = true;
			// Puts the dragged body to sleep before the pose is restored, so it does not carry its
			// fall motion into the restored pose.
			puller.rigidBodyToDrag.Sleep();
			transform.position = savePosition;
			transform.rotation = saveRotation;
			if (panCamera != null)
			{
				panCamera.Teleport();
			}
		}
		#endregion
	}
}
