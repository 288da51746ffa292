/*
 * A rectangle shape of rectangle.Size, centred on this object and turned, scaled and moved with
 * its transform.
 */
using System;
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Shape/gkRectangleShape")]
	public class gkRectangleShape : gkShapeBase
	{
		// [Types]
		[Serializable]
		public class Rectangle
		{
			[SerializeField]
			Vector2 size = Vector2.one;

			// Width and height in the shape's local space.
			public Vector2 Size
			{
				get { return size; }
				set { size = value; }
			}
		}

		// [Members]
		public Rectangle rectangle = new Rectangle();

		// [Properties]
		public override Vector2 Center
		{
			get { return transform.position; }
		}

		// [Methods]
		protected override bool ContainsWorldPoint(Vector2 point)
		{
			Vector3 worldPoint = new Vector3(point.x, point.y, transform.position.z);
			Vector3 localPoint = transform.InverseTransformPoint(worldPoint);
			Vector2 halfSize = rectangle.Size * 0.5f;
			return Mathf.Abs(localPoint.x) <= halfSize.x && Mathf.Abs(localPoint.y) <= halfSize.y;
		}

		protected override Vector2[] ComputeWorldOutline()
		{
			Vector2 halfSize = rectangle.Size * 0.5f;
			return new Vector2[]
			{
				transform.TransformPoint(new Vector3(-halfSize.x, -halfSize.y, 0f)),
				transform.TransformPoint(new Vector3(halfSize.x, -halfSize.y, 0f)),
				transform.TransformPoint(new Vector3(halfSize.x, halfSize.y, 0f)),
				transform.TransformPoint(new Vector3(-halfSize.x, halfSize.y, 0f))
			};
		}
	}
}
