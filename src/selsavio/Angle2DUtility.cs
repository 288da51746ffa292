/*
 * Angles in degrees in the XY plane, counterclockwise positive as Unity's Z rotation: (1, 0) is
 * 0 and (0, 1) is 90. DistanceBetweenAngleSigned(from, to) is the shortest turn from "from" to
 * "to", so adding it to a Z rotation follows a direction that turns from one to the other.
 */
using UnityEngine;

namespace selsavio
{
	public static class Angle2DUtility
	{
		// [Methods]
		public static float Angle(Vector2 direction)
		{
			return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		}

		// For example (1, 0) to (0, 1) gives 90, and (0, 1) to (1, 0) gives -90.
		public static float DistanceBetweenAngleSigned(Vector2 from, Vector2 to)
		{
			return DistanceBetweenAngleSigned(Angle(from), Angle(to));
		}

		// In (-180, 180]: 350 to 10 gives 20.
		public static float DistanceBetweenAngleSigned(float from, float to)
		{
			return ExpressAngleBetween180AndMinus180(to - from);
		}

		// In (-360, 0]: 90 gives -270, 360 gives 0.
		public static float ExpressAngleBetween0AndMinus360(this float angle)
		{
			angle = angle % 360f;
			if (angle > 0f)
				angle -= 360f;
			return angle;
		}

		// In (-180, 180]: 270 gives -90, -180 gives 180.
		public static float ExpressAngleBetween180AndMinus180(float angle)
		{
			angle = angle % 360f;
			if (angle > 180f)
				angle -= 360f;
			else if (angle <= -180f)
				angle += 360f;
			return angle;
		}
	}
}
