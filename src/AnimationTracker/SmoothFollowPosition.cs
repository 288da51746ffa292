/*
 * Eases a slave toward a master on the chosen axes using Vector3.SmoothDamp, in world space or in
 * the space of the slave's parent. On the followed axes, each runtime update starts from the
 * position it wrote last time, not from wherever the slave now is. Unfollowed axes are copied from
 * the slave, so something else can drive them. While playing, the target is the master; once
 * stopped, the slave keeps easing toward the last target over stoppingSmoothTime.
 */
using UnityEngine;

namespace AnimationTracker
{
	[AddComponentMenu("AnimationTracker/" + "SmoothFollowPosition")]
	public class SmoothFollowPosition : AnimatableBehaviour
	{
		#region field and properties
		
		public Transform master;
		public Transform slave;
		public bool simulateInLocalSpace;
		
		public float playingSmoothTime = 0.5f;
		public float stoppingSmoothTime = 0.5f;
		public bool x = false;
		public bool y = true;
		public bool z = false;
		
		Vector3 initialLocalSlavePosition;
		
		Vector3 currentVelocity = Vector3.zero;
		Vector3 lastSlavePosition;
		Vector3 lastTargetPosition;
		
		bool firstUpdate = true;

		public override bool CanPlayInEditor
		{
			get
			{
				return false;
			}
		}

		Vector3 SlavePosition
		{
			get 
			{
				if (simulateInLocalSpace)
				{
					return slave.localPosition;
				}
				return slave.position;
			}
			set 
			{
				if (simulateInLocalSpace)
				{
					slave.localPosition = value;
				}
				else
				{
					slave.position = value;
				}
			}
		}

		/// <summary>
		/// Gives the master position in the same space that SlavePosition uses; with no parent,
		/// local space equals world space.
		/// </summary>
		Vector3 MasterPosition
		{
			get 
			{
				if (simulateInLocalSpace)
				{
					if (slave.parent == null)
					{
						return master.position;
					}
					return slave.parent.InverseTransformPoint(master.position);
				}
				return master.position;
			}
		}
		


		
		#endregion
		
		#region gusass
		//-------------------------------------------------
		protected override void OnRuntimeRestart()
		{
			if (FirstRuntimeRestart)
			{
				initialLocalSlavePosition = slave.localPosition;
			}
			else
			{
				slave.localPosition = initialLocalSlavePosition;
			}
			// Zeroing the velocity and raising firstUpdate makes the next update start from rest
			// at the slave's current position.
			currentVelocity = Vector3.zero;
			firstUpdate = true;
		}
		
		//---------------------------------------------------------------------
		protected override void OnPlay()
		{
			lastSlavePosition = SlavePosition;
		}
		
		//---------------------------------------------------------------------
		protected override void OnRuntimeUpdate()
		{
			if (master == null)
			{
				return;
			}

			if (firstUpdate)
			{
				firstUpdate = false;
				lastSlavePosition = SlavePosition;
				lastTargetPosition = SlavePosition;
			}

			Vector3 currentSlavePosition = SlavePosition;

			// Unfollowed axes take the slave's current value, also in the stored target, so they pass
			// through unchanged once stopped too.
			if (!x)
				lastSlavePosition.x = lastTargetPosition.x = currentSlavePosition.x;
			if (!y)
				lastSlavePosition.y = lastTargetPosition.y = currentSlavePosition.y;
			if (!z)
				lastSlavePosition.z = lastTargetPosition.z = currentSlavePosition.z;

			Vector3 nextSlavePosition;
			if (RuntimePlaying)
			{
				Vector3 nextTargetPosition = lastSlavePosition;
				Vector3 nextMasterPosition = MasterPosition;
				if (x)
					nextTargetPosition.x = nextMasterPosition.x;
				if (y)
					nextTargetPosition.y = nextMasterPosition.y;
				if (z)
					nextTargetPosition.z = nextMasterPosition.z;
				
				// SmoothDamp steps by Time.deltaTime and carries currentVelocity from frame to
				// frame. smoothTime is about the time needed to reach the target, so with 0.5 a
				// jump of the master is mostly caught up within about half a second.
				nextSlavePosition = Vector3.SmoothDamp(lastSlavePosition, nextTargetPosition, ref currentVelocity, playingSmoothTime);
				
				lastTargetPosition = nextTargetPosition;
			}
			else
			{
				nextSlavePosition = Vector3.SmoothDamp(lastSlavePosition, lastTargetPosition, ref currentVelocity, stoppingSmoothTime);
			}
			
			lastSlavePosition = nextSlavePosition;
			SlavePosition = nextSlavePosition;
				
		}
		

		#endregion
	}



}
