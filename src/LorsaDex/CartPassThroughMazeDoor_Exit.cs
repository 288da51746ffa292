using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// This component bring a state of the art smoothness to the pull out of the hand.
	/// - Manage pass through two direction of a door's shell.
	/// - Affect the depth of the object to mimic an optical perspective.
	/// - Affect the scale of the object to mimic an optical perspective.
	/// </summary>
	[AddComponentMenu("LorsaDex/CartPassThroughMazeDoor_Exit")]
	public class CartPassThroughMazeDoor_Exit : MonoBehaviour
	{
		#region InterpolationProperties
		[System.Serializable]
		public class InterpolationProperties
		{
			[SerializeField]
			public gkInterpolate.EaseType easeType = gkInterpolate.EaseType.EaseInOutQuad;
		}
		#endregion
		#region Exposed
		[SerializeField]
        public float outVelocity = 5.0f;
		[SerializeField]
		public float smoothTime = 1.0f;
		[SerializeField]
		public Rigidbody2D rigidbodyComponent = null;
		[SerializeField]
		public gkDragging_Pull_Joint2D puller = null;
		[SerializeField]
		public InterpolationProperties depthInterpolation = new InterpolationProperties();
		[SerializeField]
		public Transform scalePivotLeft = null;
		[SerializeField]
		public Transform scalePivotRight = null;
		#endregion
		#region State
		/// <summary>
		/// The door where the cart will exit.
		/// </summary>
		private MazeDoor door = null;
		/// <summary>
		/// True if the cart movement is on progress.
		/// </summary>
		private bool movementInProgress = false;
		#endregion
		#region Setup
		/// <summary>
		/// Subscribe to release event.
		/// </summary>
		private void Awake()
		{
			puller.draggingHandle.onStopDragging += OnStopDragging;
		}
		private void OnDestroy()
		{
			puller.draggingHandle.onStopDragging -= OnStopDragging;
		}
		#endregion
		#region Event
		/// <summary>
		/// Is there a door to escape from the maze ?
		/// </summary>
		/// <param name="draggingHandle">The Handle that manage the drag and drop.</param>
		private void OnStopDragging(gkDraggingHandle draggingHandle)
		{
			// First look for the door entrance zone to check if the cart stops in front of one of them.
			// Secondly if the door is open.
			MazeDoor mazeDoor = TryToGetEnterableDoor();
			if (mazeDoor != null)
			{
				door = mazeDoor;
				StartMovement();
			}
		}
		#endregion
		#region Internal use
		/// <summary>
		/// Returns a door that has to be entered.
		/// </summary>
		/// <returns>MazeDoor or null.</returns>
		private MazeDoor TryToGetEnterableDoor()
		{
			float x = puller.DraggingWorldPosition.x;
			// Get all the doors on the stage
			foreach (MazeDoor mazeDoor in MazeDoorManager.Instance.Doors)
			{
				// Get the cart positionin on the screen
				float distance = Mathf.Abs(x - mazeDoor.entranceZone.transform.position.x);
				// Check if the cart touch the entrance zone of the maze door
				if (distance <= mazeDoor.entranceZone.size)
				{
					// Check if the door is open
					if (mazeDoor.openState.open)
					{
						return mazeDoor;
					} 
				}
			}
			return null;
		}
		#endregion
		#region Movement
		/// <summary>
		/// Start the movement animation.
		/// </summary>
		private void StartMovement()
		{
			if (movementInProgress)
			{
				return;
			}
			movementInProgress = true;
			puller.draggingHandle.button.enabled = false;
			// Launch the animation
			StartCoroutine(Movement());
		}
		private IEnumerator Movement()
		{
			Vector3 currentSmoothVelocity = Vector3.zero;
			// Is the door located on the right regarding the cart ?
			bool enterLeftToRight = transform.position.x <= door.entranceZone.transform.position.x;
			float direction = enterLeftToRight ? 1 : -1;
            // Depth chaneg
			float depthBeginX1 = door.depthBegin.GetPosition(enterLeftToRight).x;
			float depthBeginX2 = transform.position.x;
			float depthBeginX;
			if (enterLeftToRight)
			{
				depthBeginX = Mathf.Max(depthBeginX1, depthBeginX2);
			}
			else
			{
				depthBeginX = Mathf.Min(depthBeginX1, depthBeginX2);
			}
			float depthEndX = door.depthEnd.GetPosition(enterLeftToRight).x;
			float depthBeginZ = transform.position.z;
			float depthEndZ = door.depthEnd.transform.position.z;
            // Scale
			float scaleStartPositionX = door.scaleFactorStart.GetPosition(enterLeftToRight).x;
            float scaleEndPositionX = door.movementEnd.GetPosition(enterLeftToRight).x;
			float scaleBeginX = 1.0f;
            float scaleEndX = scaleBeginX * door.scaleFactorStart.transform.localScale.x;
            // Compute
			gkInterpolate.EaseFunction depthEaseFunction = gkInterpolate.Ease(depthInterpolation.easeType);
            Transform scalePivot;
			if (enterLeftToRight)
			{
				scalePivot = scalePivotLeft;
			}
			else
			{
				scalePivot = scalePivotRight;
			}
            // While the movement has to continue
            while (GoalReached(enterLeftToRight) == false)
            {
                // The velocity is defined by the direction
                rigidbodyComponent.velocity = Vector3.SmoothDamp(rigidbodyComponent.velocity, direction * rigidbodyComponent.transform.right * outVelocity, ref currentSmoothVelocity, smoothTime);
                // Update depth
				float depthPercent = Mathf.InverseLerp(depthBeginX, depthEndX, transform.position.x);
				Vector3 pos = transform.position;
                pos.z = depthEaseFunction(depthBeginZ, depthEndZ - depthBeginZ, depthPercent, 1.0f);
                transform.position = pos;
                
                // Update scale effect
				float scalePercent = Mathf.InverseLerp(scaleStartPositionX, scaleEndPositionX, transform.position.x);
                Vector3 scale = scalePivot.localScale;
                scale.x = depthEaseFunction(scaleBeginX, scaleEndX - scaleBeginX, scalePercent, 1.0f);
                scalePivot.localScale = scale;
                yield return null;
            }

            // Disable velocity.
            rigidbodyComponent.isKinematic = true;
            
            movementInProgress = false;
			MazeManager.Instance.NotifyPassThroughMazeDoor(door, enterLeftToRight);
		}
        private bool GoalReached(bool enterLeftToRight)
        {
            if (enterLeftToRight)
            {
                return transform.position.x >= door.movementEnd.GetPosition(enterLeftToRight).x;
            }
            return transform.position.x <= door.movementEnd.GetPosition(enterLeftToRight).x;
        }
        #endregion
	}
}
