/*
 * Keeps a 2D physics body pinned to an animated Transform. Each LateUpdate it copies the master's
 * XY position and Z angle onto the body, and wakes the body if either one changed; nothing is
 * written while gkTime.Paused is set.
 */
using UnityEngine;
using selsavio;

namespace AnimationTracker
{
	[ExecuteInEditMode]
	[AddComponentMenu("AnimationTracker/" + "AnimationConstraint_" + "AnimationConstraint_" + "Rigidbody2DFollowTransform")]
	public class AnimationConstraint_Rigidbody2DFollowTransform : MonoBehaviour {

		public Transform master;
		public Rigidbody2D slave;
		Vector2 slavePosition;
		public float slaveRotation;

		/// <summary>
		/// Seeds the cache from the body's own pose, so the first sync writes only what differs
		/// from it.
		/// </summary>
		void Start()
		{
			if (slave == null)
			{
				return;
			}
			slavePosition = slave.position;
			slaveRotation = slave.rotation;
			UpdateSlave();
		}
			
		// il est important d'utiliser LateUpdate 
		// car local rotation doit avoir ete set avant d'etre pris en compte
		void LateUpdate ()
		{
			if (gkTime.Paused)
			{
				return;
			}
			UpdateSlave();
		}

		void UpdateSlave()
		{
			if (master == null || slave == null)
			{
				return;
			}
			bool toWake = false;
			{
				Vector2 currentMasterPosition = master.position;
				// The check compares against the cached value, not the body's live pose, so drift
				// caused by physics is only overwritten once the master moves again.
				if (slavePosition != currentMasterPosition)
				{
					slavePosition = currentMasterPosition;
					slave.position = slavePosition;
					toWake = true;

				}
			}
			{
				float currentMasterRotation = master.eulerAngles.z;
				if (slaveRotation != currentMasterRotation)
				{
					slaveRotation = currentMasterRotation;
					slave.rotation = slaveRotation;
					toWake = true;					
				}
			}
			if (toWake)
			{
				slave.WakeUp();
			}
		}
	}
}
