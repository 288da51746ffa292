/*
 * On any 2D trigger entry, tells the CartFall on the entering collider's attached rigidbody that
 * the cart fell.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CartFallTrigger")]
	public class CartFallTrigger : MonoBehaviour
	{
		#region MonoBehaviour
		private void OnTriggerEnter2D(Collider2D collider)
		{
			CartFall cartFall = null;
			// A collider without an attached rigidbody is ignored.
			Rigidbody2D crb = collider.attachedRigidbody;
			if (crb != null)
			{
				cartFall = crb.GetComponent<CartFall>();
			}
			if (cartFall != null)
			{
				cartFall.NotifyFall();
			}
		}
		#endregion
	}
}
