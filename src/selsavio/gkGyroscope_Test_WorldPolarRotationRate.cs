/*
 * Holds inspector fields for testing world polar rotation rate: two flags choosing gyroscope
 * input, plus fields whose names match the intermediate vectors of
 * gkGyroscopeUtility.GetWorldPolarRotationRate; the class has no methods, so nothing here fills
 * them.
 */
using UnityEngine;

namespace selsavio
{
    [AddComponentMenu("GK/gkGyroscope_Test_WorldPolarRotationRate")]
    public class gkGyroscope_Test_WorldPolarRotationRate : MonoBehaviour
    {
        public bool useGyroForRotationRate = true;
        public bool useGyroForAttitude = true;

        public Vector3 rotationRate;
        public Vector3 attitudeEuler;
        public Vector2 worldPolarRotationRate;

        public Vector3 nextLocalY;
        public Vector3 YWorld;
        public Vector3 YWorld_Next;

        public Vector3 verticalPlaneY;
        public Vector3 verticalPlaneNormal;
        public Vector3 verticalPlaneX;

        public Vector3 YWorld_VerticalProjection;
        public Vector3 YWorld_Next_VerticalProjection;

        public Vector3 YWorld_HorizontalProjection;
        public Vector3 YWorld_Next_HorizontalProjection;
    }
}
