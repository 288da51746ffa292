/*
 * Drives a 2D body from an animated master Transform while a separate slave Transform, carrying
 * its own local rotation, rides on it. Position is copied straight from the master. Rotation is
 * the master's rotation with the slave's starting local rotation taken out, so the slave rather
 * than the body ends up matching the master. Example: with the slave at 30° local and the master
 * at 90°, the body is set to 60°.
 */
using UnityEngine;
using selsavio;

namespace AnimationTracker
{
	[ExecuteInEditMode]
	[AddComponentMenu("AnimationTracker/" + "AnimationConstraint_" + "OptimoisationAnimatedCollider2DUtility")]
	public class AnimationConstraint_OptimisationAnimatedCollider2DUtility : MonoBehaviour {
	
		public Transform master;
		public Rigidbody2D slaveRigidbody;
		public Transform slave;

		Vector2 slavePosition;
		public float slaveRotation;
		public float rotationAngle;
		
		Quaternion slaveTransformToRigidBodyRotation;

		void Start()
		{
			if (slaveRigidbody == null || slave == null)
			{
				return;
			}
			slavePosition = slaveRigidbody.position;
			slaveRotation = slave.transform.eulerAngles.z;
		
			slaveTransformToRigidBodyRotation = Quaternion.Inverse(slave.localRotation);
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
				if (slavePosition != currentMasterPosition)
				{
					slavePosition = currentMasterPosition;
					slaveRigidbody.position = slavePosition;

					toWake = true;
					
				}
			}
			{
				// The cache holds the master's angle, not the body's, so change detection stays in
				// the master's terms.
				float currentMasterRotation = master.eulerAngles.z;
				if (slaveRotation != currentMasterRotation)
				{
					Quaternion newRotation = master.rotation * slaveTransformToRigidBodyRotation;
					slaveRigidbody.rotation = newRotation.eulerAngles.z;
					slaveRotation = currentMasterRotation;
					
					toWake = true;					
				}

			}
			if (toWake)
			{
				slaveRigidbody.WakeUp();
			}
		}
	}
	
}
