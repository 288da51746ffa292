/*
 * Plays clips and sound assets for the whole game. The instance registers itself on Awake. Sounds
 * played without a source of the caller's go to a small pool of AudioSources kept on this object:
 * a source that is not playing is reused, a new one is added while the pool is below its size, and
 * once it is full its sources are taken over in turn.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UniAudio
{
	[AddComponentMenu("UniAudio/AudioManager")]
	public class AudioManager : MonoBehaviour
	{
		public int audioSourcePoolSize = 8;

		private static AudioManager instance;

		private List<AudioSource> audioSources = new List<AudioSource>();
		private int nextTakenOverIndex;

		public static AudioManager Instance
		{
			get { return instance; }
		}

		// The sound asset gives the next command of its sound; its volume is scaled by the given one.
		public void PlaySound(SoundAsset soundAsset, float volume)
		{
			PlaySoundCommand playSoundCommand = soundAsset.Sound.NextPlaySoundCommand;
			SetAndPlaySound(null, playSoundCommand.clip, playSoundCommand.volume * volume, false, playSoundCommand.pitch);
		}

		public void PlaySound(AudioClip clip, float volume)
		{
			PlaySound(clip, volume, 0.0f);
		}

		public void PlaySound(AudioClip clip, float volume, float delay)
		{
			AudioSource source = GetFreeAudioSource();
			SetSource(source, clip, volume, false, 1.0f);
			source.PlayDelayed(delay);
		}

		// Plays over whatever the given source is playing, with the pitch the caller set on it.
		public void PlaySound(AudioClip clip, AudioSource source, float volume)
		{
			if (source == null)
			{
				PlaySound(clip, volume);
				return;
			}
			source.PlayOneShot(clip, volume);
		}

		// Sets the clip on the source (one of the pool when null) and plays it from the start.
		public void SetAndPlaySound(AudioSource source, AudioClip clip, float volume, bool loop, float pitch)
		{
			if (source == null)
				source = GetFreeAudioSource();
			SetSource(source, clip, volume, loop, pitch);
			source.Play();
		}

		private void SetSource(AudioSource source, AudioClip clip, float volume, bool loop, float pitch)
		{
			source.clip = clip;
			source.volume = volume;
			source.loop = loop;
			source.pitch = pitch;
		}

		private AudioSource GetFreeAudioSource()
		{
			foreach (AudioSource audioSource in audioSources)
			{
				if (!audioSource.isPlaying)
					return audioSource;
			}

			if (audioSources.Count < audioSourcePoolSize)
			{
				AudioSource audioSource = gameObject.AddComponent<AudioSource>();
				audioSources.Add(audioSource);
				return audioSource;
			}

			AudioSource takenOver = audioSources[nextTakenOverIndex];
			nextTakenOverIndex = (nextTakenOverIndex + 1) % audioSources.Count;
			takenOver.Stop();
			return takenOver;
		}

		void Awake()
		{
			instance = this;
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
	}
}
