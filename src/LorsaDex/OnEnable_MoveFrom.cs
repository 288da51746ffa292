/*
 * On each enable, snaps the object onto target's position, rotation and scale, then animates it
 * back to the local pose it had at Awake.
 */
using UnityEngine;
using selsavio;
using UnityEngine.EventSystems;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/OnEnable_MoveFrom")]
	public class OnEnable_MoveFrom : MonoBehaviour
	{
		public Transform					target;
		public Transition_Interpolate_Transform.Properties	movement;

		private Vector3		positionTarget;
		private Quaternion	rotationTarget;
		private Vector3		scaleTarget;

		private bool		movementLaunchInProgress;

		void Awake()
		{
			positionTarget					= transform.localPosition;
			rotationTarget					= transform.localRotation;
			scaleTarget						= transform.localScale;
		}

		void OnEnable()
		{
			LaunchMovement();
		}

		void LaunchMovement()
		{
			if (movementLaunchInProgress)
				return;

			movementLaunchInProgress		= true;

			// SetParent keeps the world pose by default. After local values are zeroed under
			// target and the object returns to parenSave, it sits exactly on target, expressed in
			// the original parent's space. A null target means the world origin.
			Transform	parenSave			= transform.parent;
			transform.SetParent(target);
			transform.localPosition			= Vector3.zero;
			transform.localRotation			= Quaternion.identity;
			transform.localScale			= Vector3.one;
			transform.SetParent(parenSave);
			


			movementLaunchInProgress		= false;

			// Only the z Euler angle of the saved rotation is passed to the transition.
			StartCoroutine(Transition_Interpolate_Transform.DoTransition(transform, positionTarget, rotationTarget.eulerAngles.z, scaleTarget, parenSave, movement));

		}
	}
}
