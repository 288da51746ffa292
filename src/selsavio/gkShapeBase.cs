/*
 * A 2D shape placed by its transform, in the XY plane. A shape contains another when every point
 * of the other's outline lies inside it (exact for convex shapes such as rectangles).
 */
using UnityEngine;

namespace selsavio
{
	public abstract class gkShapeBase : MonoBehaviour
	{
		// [Properties]
		// The shape's centre in world space.
		public abstract Vector2 Center { get; }

		// [Methods]
		public bool Contains(gkShapeBase other)
		{
			Vector2[] outline = other.ComputeWorldOutline();
			for (int i = 0; i < outline.Length; i++)
			{
				if (ContainsWorldPoint(outline[i]) == false)
					return false;
			}
			return true;
		}

		protected abstract bool ContainsWorldPoint(Vector2 point);

		protected abstract Vector2[] ComputeWorldOutline();
	}
}
