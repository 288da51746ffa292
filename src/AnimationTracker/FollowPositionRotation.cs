/*
 * Snaps the slave to the master's world position and rotation, at runtime while playing and also
 * in the editor.
 */
using UnityEngine;

namespace AnimationTracker
{
	[AddComponentMenu("AnimationTracker/" + "FollowPositionRotation")]
	public class FollowPositionRotation : AnimatableBehaviour {

		public Transform master;
		public Transform slave;

		public override bool CanPlayInEditor
		{
			get
			{
				return true;
			}
		}
		protected override void OnEditorUpdate ()
		{
			// In editor animation mode the constraint runs only while the editor preview is
			// playing; outside that mode it always runs.
			if (!EditorPlaying && EditorAnimationMode)
			{
				return;
			}
			UpdateConstraint();
		}
		
		//---------------------------------------------------------------------
		protected override void OnRuntimeUpdate()
		{
			if (!RuntimePlaying)
			{
				return;
			}
			UpdateConstraint();
		}

		void UpdateConstraint()
		{
			if (master == null || slave == null)
			{
				return;
			}
			// Unity's == on Vector3 and Quaternion tolerates tiny differences, so a pose that is
			// already nearly aligned is not rewritten.
			if (slave.position == master.position && slave.rotation == master.rotation)
			{
				return;
			}
			slave.position = master.position;
			slave.rotation = master.rotation;
		}
	}
}
