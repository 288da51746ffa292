/*
 * Lets a master carry a slave. When playback starts, the slave's position is stored in the
 * master's local space, and each playing update puts the slave back at that local point. The
 * slave's position therefore follows the master's movement, rotation and scale, while its own
 * rotation is left alone. A restart returns the slave to the local position captured on the first
 * restart.
 */
using UnityEngine;

namespace AnimationTracker
{
	[AddComponentMenu("AnimationTracker/" + "Takable")]
	public class Takable : AnimatableBehaviour
	{
		#region field and properties
		
		public Transform master;
		public Transform slave;
		
		Vector3 initialLocalSlavePosition;
		
		Vector3 positionMasterSpace;
		
		public override bool CanPlayInEditor
		{
			get
			{
				return false;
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
		}
		
		//---------------------------------------------------------------------
		protected override void OnPlay()
		{
			positionMasterSpace = master.InverseTransformPoint(slave.position);
		}
		
		//---------------------------------------------------------------------
		protected override void OnRuntimeUpdate()
		{
			if (master == null)
			{
				return;
			}
			if (RuntimePlaying)
			{
				slave.position = master.TransformPoint(positionMasterSpace);
			}
		}


		#endregion
	}
}
