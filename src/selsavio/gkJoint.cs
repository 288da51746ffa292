/*
 * A plain pulling joint. While enabled, each fixed step it sets the connected body's velocity so
 * that the body's anchor point (connectedAnchor, in the body's local space) reaches this object's
 * position by the next step. gkDragging_Pull_gkJoint moves this object to the dragging point.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Physics/gkJoint")]
	public class gkJoint : MonoBehaviour
	{
		// [Members]
		public Rigidbody2D connectedBody;
		public Vector2 connectedAnchor;

		// [Methods]
		void FixedUpdate()
		{
			if (connectedBody == null)
			{
				return;
			}

			Vector2 anchorPosition = connectedBody.transform.TransformPoint(connectedAnchor);
			Vector2 gap = (Vector2)transform.position - anchorPosition;
			connectedBody.velocity = gap / Time.fixedDeltaTime;
		}
	}
}
