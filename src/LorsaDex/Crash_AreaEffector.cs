/*
 * Pushes each rigidbody staying inside this 3D trigger along the object's right axis every physics
 * step, skipping while the component is disabled.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Crash_AreaEffector")]
	public class Crash_AreaEffector : MonoBehaviour
	{
		public ForceMode forceMode;
		public float force = 0.1f;

		void OnTriggerStay(Collider collider)
		{
			if (!enabled)
				return;
			collider.attachedRigidbody.AddForce(transform.right * force, forceMode);
		}

		void Update ()
		{
			
		}
	}
}
