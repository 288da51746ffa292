/*
 * Drives the cart in through the maze's main entrance. InitializePosition snaps the cart to the
 * start point. StartEnteringMaze must then be run as a coroutine. While it runs, player dragging
 * is off. The cart is pushed right at a fixed speed up to the deceleration point, and the routine
 * then waits until the cart has slowed down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CartPassThroughMazeDoor_EnterMainEntrance")]
	public class CartPassThroughMazeDoor_EnterMainEntrance : MonoBehaviour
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
		public MazeDoor_MainEntrance door = null;
		#endregion
		#region Internal use
		/// <summary>
		/// Is the cart movement in prgoress ?
        /// </summary>
		private bool movementInProgress = false;
		#endregion
		#region Movement
		/// <summary>
		/// Move the cart to its start position
		/// </summary>
		public void InitializePosition()
		{
			// Only x changes. The cart keeps its y and depth.
			Vector3 pos = transform.position;
			pos.x = door.movementStart.transform.position.x;
			transform.position = pos;
		}
		public IEnumerator StartEnteringMaze()
		{
			// Iterator methods run lazily. Nothing moves until the caller yields or starts the
			// returned enumerator.
			return StartMovement();
		}
		private IEnumerator StartMovement()
		{
			if (movementInProgress)
			{
				// A second call made during a movement ends at once and does not wait for the
				// first movement.
				yield break;
			}
			movementInProgress = true;
			puller.draggingHandle.button.enabled = false;
			// Yielding here makes StartEnteringMaze finish only when Movement finishes.
			yield return StartCoroutine(Movement());
		}
		
		private IEnumerator Movement()
		{
            // While the begin point is not reached
            while (transform.position.x <= door.movementBeginDeccelerate.transform.position.x)
            {
                // Velocity is rewritten every frame while the cart's x is at or left of the
                // deceleration point. With velocity 2, the cart moves 2 units per second along its
                // right axis.
                rigidbodyComponent.velocity = rigidbodyComponent.transform.right * velocity;
                yield return null;
            }
            // While the cart is decelerating
            while (rigidbodyComponent.velocity.magnitude >= endDeccelerationVelocity)
            {
                // This loop only waits. Nothing here lowers the speed, so the movement ends only
                // once physics brings the magnitude below endDeccelerationVelocity (0.1 by
                // default).
                yield return null;
            }
            puller.draggingHandle.button.enabled = true;
            movementInProgress = false;
		}
		#endregion
	}
}
