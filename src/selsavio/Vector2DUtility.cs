/*
 * Builds unit-length 2D direction vectors from angles in radians.
 */
using UnityEngine;

namespace selsavio
{
    public static class Vector2DUtility {

        public static Vector2 RandomDirection()
        {
            // The angle lies between 0 and π, so y is never negative.
            float angleRad = Random.Range(0, Mathf.PI);
            return DirectionFromAngleRad(angleRad);
        }

        public static Vector2 DirectionFromAngleRad(float angleRad)
        {
            // For example, π/2 gives (0, 1).
            return new Vector2(Mathf.Cos(angleRad), Mathf.Sin(angleRad));
        }

    }
}
