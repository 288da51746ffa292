using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// Computes the movement of the cart when escapingg the mine.
	/// </summary>
	[AddComponentMenu("LorsaDex/CartEnter_EscapeTheMine")]
	public class CartEnter_EscapeTheMine : StepBehaviour
	{
		#region Exposed
		/// <summary>
		/// The velocity applied.
		/// </summary>
		[SerializeField]
		public float velocity = 2.0f;
		/// <summary>
		/// The velocity used to detect the end of the movement.
		/// </summary>
		[SerializeField]
		public float endDeccelerationVelocity = 0.1f;
		/// <summary>
		/// The rigidbody holding the cart.
		/// </summary>
		[SerializeField]
		public Rigidbody2D rigidbodyComponent = null;
		/// <summary>
		/// The step on which the scene will start the movement.
		/// </summary>
		[SerializeField]
		public int startStep = 2;
		/// <summary>
		/// The reference to start the cart by hand.
		/// </summary>
		[SerializeField]
		public gkDragging_Pull_Joint2D puller = null;
		/// <summary>
		/// The acceleration stop point.
		/// </summary>
		[SerializeField]
		public Transform movementStart = null;
		/// <summary>
		///  Starting point to slow down the cart before arriving at the end of the maze.
		/// </summary>
		[SerializeField]
		public Transform movementBeginDeccelerate = null;
		/// <summary>
		/// A wall to prevent to cart cheating.
		/// </summary>
		[SerializeField]
		public GameObject wall = null;
		[SerializeField]
		public float delay = 3.0f;
		#endregion
		#region State
		/// <summary>
		/// True if the movement has been oaded.
		/// </summary>
		private bool movementInProgress = false;
		/// <summary>
		/// True if it's launched
		/// </summary>
		private bool launched = false;
		#endregion

		#region StepBehaviour
		protected override void OnStepChange(int currentStep, bool firstUpdate)
		{
			if (launched)
			{
				return;
			}
			if (Application.isPlaying && currentStep == startStep)
			{
				launched = true;
				InitializePosition();
				StartCoroutine(StartMovement());
			}
		}
		#endregion
		#region Internal use
		/// <summary>
		/// Start the movement.
		/// </summary>
		private IEnumerator StartMovement()
		{
			if (movementInProgress)
			{
				yield return null;
			}
			movementInProgress = true;
			puller.draggingHandle.button.enabled = false;
			StartCoroutine(Movement());
		}

		/// <summary>
		/// Moves the cart using velocity modification until it reach the defined position
		/// then use move torwards to stop the cart at the maze door.
		/// </summary>
		private IEnumerator Movement()
		{
			wall.SetActive(false);
			if (delay > 0.0f)
			{
				yield return new WaitForSeconds(delay);
			}
			// Whhile the begin point is not reached
			while (transform.position.x <= movementBeginDeccelerate.transform.position.x)
			{
				rigidbodyComponent.velocity = rigidbodyComponent.transform.right * velocity;
				yield return null;
			}
			// While the cart is decelerating
			while (rigidbodyComponent.velocity.magnitude >= endDeccelerationVelocity)
			{
				yield return null;
			}
			puller.draggingHandle.button.enabled = true;
			movementInProgress = false;
			wall.SetActive(true);
		}
		#endregion
		#region Setup
		/// <summary>
		/// Move the cart to the start.
		/// </summary>
		private void InitializePosition()
		{
			Vector3 pos = transform.position;
			pos.x = movementStart.position.x;
			transform.position = pos;
		}
		#endregion
	}
}
