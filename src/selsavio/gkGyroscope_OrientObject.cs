using UnityEngine;

namespace selsavio
{
    /// <summary>
    /// Changes game object's rotation according to gyroscope's attitude.
    /// </summary>
    [AddComponentMenu("GK/gkGyroscope_OrientObject")]
    public class gkGyroscope_OrientObject : MonoBehaviour
    {
        void Update()
        {
            transform.rotation = gkGyroscopeUtility.AttitudeInUnity;
        }
    }
}
