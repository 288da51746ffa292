/*
 * Holds public fields for gyroscope readings and an arrow size; having no methods, it neither
 * fills nor reads them itself.
 */
using UnityEngine;

namespace selsavio
{
    [AddComponentMenu("GK/gkGyroscopeDebug")]
    public class gkGyroscopeDebug : MonoBehaviour
    {
        public float arrowSize = 1;
        public bool gyroscopeEnabled;
        public Quaternion attitude;
        public Vector3 gravity;
        public Vector3 rotationRate;
        public Vector3 userAcceleration;
        public Vector3 nextLocalY;
        public Vector2 worldPolarRotationRate;
    }
}
