/*
 * Each LateUpdate maps the observed transform's local z rotation to the audio source's pitch and
 * copies the intermediate values into the debug fields.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ControlPitchAccordinglyToRotation")]
	public class ControlPitchAccordinglyToRotation : MonoBehaviour
	{
		public Transform observedTransform;
		public float rotationMax = 10;
		public float pitchMin = 1;
		public float pitchMax = 1.5f;
		public AudioSource controlledAudioSource;

		public float debug_rotation;
		public float debug_Percent;
		public float debug_Pitch;

		void LateUpdate()
		{
			float pitch = 1;
			float percent = 0;
			float angle = Mathf.Abs(Angle2DUtility.ExpressAngleBetween180AndMinus180(observedTransform.localEulerAngles.z));

			// The angle is made absolute, so tilting either way raises pitch. With the defaults, 5
			// degrees gives percent 0.5 and pitch 1.25. InverseLerp clamps, so anything past 10
			// gives 1.5.
			percent = Mathf.InverseLerp(0, rotationMax, angle);
			pitch = Mathf.Lerp(pitchMin, pitchMax, percent);

			debug_rotation = angle;
			debug_Percent = percent;
			debug_Pitch = pitch;

			controlledAudioSource.pitch = pitch;
		}
	}
}
