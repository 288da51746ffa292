/*
 * When its step range turns active in play mode, moves this transform toward target with the
 * configured interpolation and can hide the object when the move ends. freezeX or freezeY first
 * copy this object's x or y into target's position so the move keeps that axis. Turning inactive
 * does nothing.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepBehaviour_MoveTo")]
	public class StepBehaviour_MoveTo : StepBehaviour_ActivityBase
	{
		// [Editing Members]

		public Transform target;
		public Transition_Interpolate_Transform.Properties movement;
		
		public bool deactivateAtEnd;
		
		public bool freezeX;
		public bool freezeY;

		// [Methods]

		// Methods: Proteced
		
		protected override void OnActiveChange(bool active)
		{
			if (!Application.isPlaying)
			{
				return;
			}

			if (active)
			{
				LaunchMovement();
			}
		}

		// Methods: Private
		
		void LaunchMovement()
		{
			if (freezeX)
			{
				var pos = target.position;

				pos.x = transform.position.x;

				target.position = pos;
			}
			if (freezeY)
			{
				var pos = target.position;
				
				pos.y = transform.position.y;
				
				target.position = pos;
			}

			StartCoroutine( Transition_Interpolate_Transform.DoTransition(transform, Vector3.zero, target.transform, movement, OnEnd) );
		}

		void OnEnd()
		{
			if (deactivateAtEnd)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
