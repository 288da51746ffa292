/*
 * Each physics step while enabled, pushes a rigidbody staying inside this trigger along
 * transform.right, times force, using forceMode.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AeraEffector")]
	public class AeraEffector : MonoBehaviour
	{
		public ForceMode	forceMode;
		public float		force				= 0.1f;

		void		OnTriggerStay(Collider collider)
		{
			if (enabled)
				collider.attachedRigidbody.AddForce(transform.right * force, forceMode);
		}
		
		void		Update()
		{

		}
	}
}
