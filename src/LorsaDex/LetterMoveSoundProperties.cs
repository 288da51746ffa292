/*
 * Serializable tuning read by every LetterMoveSound through LetterSoundManager. It holds the clip
 * and velocity-to-volume mapping, the pitch range and smoothing, the area-to-pitch mapping, and a
 * model AudioSource whose spatial settings and position are copied.
 */
using UnityEngine;


namespace LorsaDex {
	[System.Serializable]
	public class LetterMoveSoundProperties
	{
		// volume
		public AudioClip sound = null;
		public float baseVolume = 1f;
		public float volume_velocity_Min = 0;
		public float volume_velocity_Max = 20;
		public float volume_smoothTime = 0.05f;
		
		
		// Pitch
		public float pitchMin = 5;
		public float pitchMax = 5;
		
		public float pitch_velocity_Min = 0;
		public float pitch_velocity_Max = 20;
		public float pitch_smoothTime = 0.05f;


		//areaOffset
		public float pitch_areaMin = 0.3f;
		public float pitch_areaMax = 10f;
		/// <summary>
		/// The offset runs from +3 at small areas to -3 at large ones, so bigger letters sound
		/// lower.
		/// </summary>
		public float pitch_areaOffsetMin = 3;
		public float pitch_areaOffsetMax = -3;
		
		
		public AudioSource audioSourceModel = null;
		
        public AnimationCurve customRolloff;
	}
	}
