/*
 * Rect helpers: clamping a point into a rect and the smallest rect holding two rects.
 */
using UnityEngine;

namespace selsavio
{
	public static class gkRectUtility
	{
		// [Methods]
		public static Vector2 Clamp(Rect rect, Vector2 point)
		{
			return new Vector2(Mathf.Clamp(point.x, rect.xMin, rect.xMax), Mathf.Clamp(point.y, rect.yMin, rect.yMax));
		}

		// A rect with no size (the empty start of a sum) adds nothing.
		public static Rect ComputeBounds(Rect a, Rect b)
		{
			if (a.width == 0f && a.height == 0f)
				return b;
			float xMin = Mathf.Min(a.xMin, b.xMin);
			float yMin = Mathf.Min(a.yMin, b.yMin);
			float xMax = Mathf.Max(a.xMax, b.xMax);
			float yMax = Mathf.Max(a.yMax, b.yMax);
			return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
		}
	}
}
