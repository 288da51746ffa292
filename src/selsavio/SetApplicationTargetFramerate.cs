/*
 * On Awake, sets Application.targetFrameRate to the low-end or high-end value depending on
 * Quality.LowEnd; both default to 60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace selsavio
{
    [AddComponentMenu("GK/SetApplicationTargetFramerate")]
    public class SetApplicationTargetFramerate : MonoBehaviour
    {
		public int highEndTargetFramerate = 60;
		public int lowEndTargetFramerate = 60;

		void Awake()
		{
			if (Quality.LowEnd) {
				Application.targetFrameRate = lowEndTargetFramerate;
			}
			else {
				Application.targetFrameRate = highEndTargetFramerate;
			}
		}
    }
}
