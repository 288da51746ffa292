/*
 * Area of a simple (not self-intersecting) polygon by the shoelace formula.
 */
using System.Collections.Generic;
using UnityEngine;

namespace selsavio
{
	public static class gkPolygon2D_Utility
	{
		// [Methods]
		// Either winding gives the positive area: the unit square gives 1.
		public static float ComputeArea_ForNotIntersectingPolygon(List<Vector2> points)
		{
			float doubleArea = 0f;
			for (int i = 0; i < points.Count; i++)
			{
				Vector2 current = points[i];
				Vector2 next = points[(i + 1) % points.Count];
				doubleArea += current.x * next.y - next.x * current.y;
			}
			return Mathf.Abs(doubleArea) * 0.5f;
		}
	}
}
