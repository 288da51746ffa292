// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Sound: nothing is heard. An AudioSource keeps its settings and tracks its play position with Time.time (times pitch),
// so isPlaying turns false once a clip that does not loop has played to its end.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public enum AudioSourceCurveType
	{
		CustomRolloff,
		SpatialBlend,
		ReverbZoneMix,
		Spread
	}

	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip clipField;
		float volumeField = 1f;
		float pitchField = 1f;
		bool playing;
		float position;   // seconds into the clip
		float lastTime;   // Time.time up to which position is counted (later than now while a delay runs)
		List<float> oneShotEnds = new List<float>();
		AnimationCurve[] customCurves = new AnimationCurve[4];

		public bool loop;
		public bool mute;
		public float spatialBlend;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;

		protected internal override void OnAdded()
		{
			base.OnAdded();
			oneShotEnds = new List<float>(oneShotEnds);
			customCurves = (AnimationCurve[])customCurves.Clone();
		}

		public AudioClip clip
		{
			get { return clipField; }
			set { clipField = value; }
		}

		public float volume
		{
			get { return volumeField; }
			set { volumeField = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return pitchField; }
			set { Advance(); pitchField = Mathf.Clamp(value, -3f, 3f); }
		}

		public float time
		{
			get
			{
				Advance();
				float length = clipField != null ? clipField.length : 0f;
				if (loop && length > 0f)
					return Mathf.Repeat(position, length);
				return length > 0f ? Mathf.Clamp(position, 0f, length) : 0f;
			}
			set { Advance(); position = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled)
					return false;
				float now = Time.time;
				oneShotEnds.RemoveAll(end => end <= now);
				if (oneShotEnds.Count > 0)
					return true;
				if (!playing || clipField == null)
					return false;
				Advance();
				return loop || (position >= 0f && position < clipField.length);
			}
		}

		void Advance()
		{
			float now = Time.time;
			if (playing && now > lastTime)
				position += (now - lastTime) * pitchField;
			if (now > lastTime)
				lastTime = now;
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			playing = true;
			position = 0f;
			lastTime = Time.time + Mathf.Max(0f, delay);
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null && pitchField != 0f)
				oneShotEnds.Add(Time.time + clip.length / Mathf.Abs(pitchField));
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
			oneShotEnds.Clear();
		}

		public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
		{
			customCurves[(int)type] = curve;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		// The mixer's state: the snapshot last transitioned to and the transition's length (the host reads them).
		internal static AudioMixerSnapshot current;
		internal static float transitionDuration;

		public void TransitionTo(float timeToReach)
		{
			current = this;
			transitionDuration = timeToReach;
		}
	}
}
