using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// Trigger that notifies a cart that it has begun to go out.
	/// </summary>
	[AddComponentMenu("LorsaDex/CartOutTrigger")]
	public class CartOutTrigger : MonoBehaviour
	{
		#region MonoBehaviour
		private void OnTriggerEnter2D(Collider2D collider)
		{
			CartOut cartOut = null;
			Rigidbody2D crb = collider.attachedRigidbody;
			if (crb != null)
			{
				cartOut = crb.GetComponent<CartOut>();
			}
			if (cartOut != null)
			{
				cartOut.NotifyOutBegin();
			}
		}
		#endregion
	}
}
