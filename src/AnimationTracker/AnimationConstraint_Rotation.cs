/*
 * Copies the master's world rotation onto this object every LateUpdate, except while gkTime.Paused
 * is set or when no master is assigned.
 */
using UnityEngine;
using selsavio;

namespace AnimationTracker
{
	[ExecuteInEditMode]
	[AddComponentMenu("AnimationTracker/" + "AnimationConstraint_" + "Rotation")]
	public class AnimationConstraint_Rotation : MonoBehaviour {

		public Transform master;
	
		void LateUpdate ()
		{
			if (gkTime.Paused)
			{
				return;
			}
		UpdateConstraint();
		}
	
		void UpdateConstraint()
		{
			if (master == null)
			{
				return;
			}
			transform.rotation = master.rotation;
		}

	}

}
