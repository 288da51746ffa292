using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CartPassThroughMazeDoor_Enter")]
	public class CartPassThroughMazeDoor_Enter : MonoBehaviour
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
        public float velocity = 2.0f;
		[SerializeField]
        public float endDeccelerationVelocity = 0.1f;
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
		[SerializeField]
		public PanCamera panCamera = null;
		#endregion
		#region Internal use
		/// <summary>
		/// Is the cart movement in prgoress ?
        /// </summary>
		private bool movementInProgress = false;
		/// <summary>
		/// The entrance of the maze door.
		/// </summary>
		private MazeDoor door = null;
		/// <summary>
		/// The maze depth.
		/// </summary>
		private float startDepth = 0.0f;
		/// <summary>
		/// True if the cart enter the maze from the left oof its plastic box.
		/// </summary>
		private bool enterLeftToRight = true;
		#endregion
		#region Setup
		/// <summary>
		/// Sets the depth.
		/// </summary>
		private void Awake()
		{
			startDepth = transform.position.z;
			// Subscribe to the enter door event
			MazeManager.onEnterByMazeDoor += OnEnterByMazeDoor;
		}
		private void OnDestroy()
		{
			MazeManager.onEnterByMazeDoor -= OnEnterByMazeDoor;
		}
		#endregion
		#region Movement
		/// <summary>
		/// Events called after a player press on a door.
		/// </summary>
		/// <param name="mazeDoor">The entered door.</param>
		/// <param name="passThroughDoorFromLeftToRight">The direction.</param>
		private void OnEnterByMazeDoor(MazeDoor mazeDoor, bool passThroughDoorFromLeftToRight)
		{
			door = mazeDoor;
			enterLeftToRight = passThroughDoorFromLeftToRight;

			StartMovement();
			if (panCamera != null)
			{
				panCamera.Teleport();
			}
		}
		/// <summary>
		/// Start the movement animation
		/// </summary>
		private void StartMovement()
		{
			if (movementInProgress)
			{
				return;
			}
			// Stick the cart at its start position
			Vector3 pos = transform.position;
			pos.x = door.movementEnd.GetPosition(!enterLeftToRight).x;
			transform.position = pos;
			// Reset scales for scale factor
			scalePivotLeft.transform.localScale = Vector3.one;
			scalePivotRight.transform.localScale = Vector3.one;
			// Enable reimpulsion
			rigidbodyComponent.isKinematic = false;
			movementInProgress = true;
			// Disable click puller
			puller.draggingHandle.button.enabled = false;
			// Launch the animation
			StartCoroutine(Movement());
		}
		private IEnumerator Movement()
		{
			float direction = enterLeftToRight ? 1 : -1;
            // Depth
			float depthBeginX = door.depthEnd.GetPosition(!enterLeftToRight).x;
			float depthEndX = door.depthBegin.GetPosition(!enterLeftToRight).x;
			float depthBeginZ = door.depthEnd.transform.position.z;
			float depthEndZ = this.startDepth;
            // Scale
			float scaleStartPositionX = door.movementEnd.GetPosition(!enterLeftToRight).x;
            float scaleEndPositionX = door.scaleFactorStart.GetPosition(!enterLeftToRight).x;
			float scaleBeginX = door.scaleFactorStart.transform.localScale.x;
			float scaleEndX = 1.0f;
            // Compute
			gkInterpolate.EaseFunction depthEaseFunction = gkInterpolate.Ease(depthInterpolation.easeType);
            Transform scalePivot;
			if (enterLeftToRight)
			{
				scalePivot = scalePivotRight;
			}
			else
			{
				scalePivot = scalePivotLeft;
			}
            // While the begin point is not reached
            while (DecceleratePointReached() == false)
            {
                // The velocity is defined by the direction
                rigidbodyComponent.velocity = rigidbodyComponent.transform.right * velocity * direction;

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
            
            // Deccelerate phase : wait for the end
            while (rigidbodyComponent.velocity.magnitude >= endDeccelerationVelocity)
            {
                yield return null;
            }
            
            // Enable click puller
            puller.draggingHandle.button.enabled = true;
            
            movementInProgress = false;
		}
        private bool DecceleratePointReached()
        {
            if (enterLeftToRight)
            {
                return transform.position.x >= door.movementBeginDeccelerate.GetPosition(enterLeftToRight).x;
            }
            return transform.position.x <= door.movementBeginDeccelerate.GetPosition(enterLeftToRight).x;
        }
        #endregion
    }
}
