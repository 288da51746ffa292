/*
 * On Awake, enables or disables multi-touch input according to useMultiTouch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace selsavio
{
    [AddComponentMenu("GK/SetMultitouch")]
    public class SetMultitouch : MonoBehaviour
    {
        public bool useMultiTouch;

        void Awake()
        {
            Input.multiTouchEnabled = useMultiTouch;
        }
    }
}
