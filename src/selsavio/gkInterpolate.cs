/*
 * Easing curves in the start/distance/elapsed/duration form: each returns start at elapsed 0 and
 * start + distance at elapsed duration. The elapsed time is clamped to [0, duration], so a caller
 * that steps past the end gets the end value; a duration of 0 or less gives the end value.
 */
using UnityEngine;

namespace selsavio
{
	public static class gkInterpolate
	{
		// [Types]
		public enum EaseType
		{
			Linear,
			EaseInOutQuad,
			EaseInOutQuart
		}

		public delegate float EaseFunction(float start, float distance, float elapsedTime, float duration);

		// [Methods]
		public static EaseFunction Ease(EaseType type)
		{
			switch (type)
			{
				case EaseType.EaseInOutQuad:
					return EaseInOutQuad;
				case EaseType.EaseInOutQuart:
					return EaseInOutQuart;
				default:
					return Linear;
			}
		}

		// Applies the function to each component.
		public static Vector3 Ease(EaseFunction ease, Vector3 start, Vector3 distance, float elapsedTime, float duration)
		{
			return new Vector3(
				ease(start.x, distance.x, elapsedTime, duration),
				ease(start.y, distance.y, elapsedTime, duration),
				ease(start.z, distance.z, elapsedTime, duration));
		}

		static float Progress(float elapsedTime, float duration)
		{
			if (duration <= 0f)
				return 1f;
			return Mathf.Clamp01(elapsedTime / duration);
		}

		static float Linear(float start, float distance, float elapsedTime, float duration)
		{
			return start + distance * Progress(elapsedTime, duration);
		}

		// Accelerates over the first half, decelerates over the second: t = 0.25 gives 0.125.
		static float EaseInOutQuad(float start, float distance, float elapsedTime, float duration)
		{
			float t = Progress(elapsedTime, duration) * 2f;
			if (t < 1f)
				return start + distance * 0.5f * t * t;
			t -= 2f;
			return start + distance * (1f - 0.5f * t * t);
		}

		// As EaseInOutQuad with a fourth power: t = 0.25 gives 0.03125.
		static float EaseInOutQuart(float start, float distance, float elapsedTime, float duration)
		{
			float t = Progress(elapsedTime, duration) * 2f;
			if (t < 1f)
				return start + distance * 0.5f * t * t * t * t;
			t -= 2f;
			return start + distance * (1f - 0.5f * t * t * t * t);
		}
	}
}
