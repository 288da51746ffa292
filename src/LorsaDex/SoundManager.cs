/*
 * Singleton for one-shot sounds, played on a shared AudioSource or a given one, optionally after a
 * delay. The Mute flag stops these calls and also mutes the shared source. Success and failure
 * sounds go through UniAudio's AudioManager, which does not check mute.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SoundManager")]
	public class SoundManager : MonoBehaviour 
	{
		public AudioSource soundAudioSource;
		
		public UniAudio.SoundAsset successSound;
		public UniAudio.SoundAsset failureSound;

		bool mute;

		static SoundManager instance;

		public static SoundManager Instance
		{
			get { return instance; }
		}

		public bool Mute
		{
			get { return mute; }
			set
			{
				mute = value;
				soundAudioSource.mute = value;
			}
		}

		public void PlaySuccessSound()
		{
			UniAudio.AudioManager.Instance.PlaySound(successSound, 1f);
		}

		public void PlayFailureSound()
		{
			UniAudio.AudioManager.Instance.PlaySound(failureSound, 1f);
		}
		
		
		public void PlaySound(AudioClip clip)
		{
			if (mute) return;
			soundAudioSource.PlayOneShot(clip);
		}

		/// <summary>
		/// A delay of zero or less plays at once; otherwise a coroutine on this component waits and
		/// then plays. Mute is checked when the sound starts, not when it is requested.
		/// </summary>
		public void PlaySound(AudioClip clip, float volumeScale, float delay)
		{
			if(delay <= 0)
			{
				PlaySound(clip, volumeScale);
			}
			else
			{
				StartCoroutine(_PlaySound(clip, volumeScale, delay));
			}
		}

		public void PlaySound(AudioClip clip, float volumeScale)
		{
			if (mute) return;
			soundAudioSource.PlayOneShot(clip, volumeScale);
		}

		public void PlaySound(AudioClip clip, AudioSource audioSource)
		{
			if (mute) return;
			audioSource.PlayOneShot(clip);
		}

		/// <summary>
		/// A null audioSource falls back to the shared source.
		/// </summary>
		public void PlaySound(AudioClip clip, AudioSource audioSource, float volumeScale)
		{
			if (mute) return;
			if(audioSource == null)
			{
				audioSource = soundAudioSource;
			}
			audioSource.PlayOneShot(clip, volumeScale);
		}
		
		
		
		/// <summary>
		/// The first instance takes the static slot, and any later instance logs a warning and
		/// destroys its GameObject.
		/// </summary>
		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}


		System.Collections.IEnumerator _PlaySound(AudioClip clip, float volumeScale, float delay)
		{
			yield return new WaitForSeconds(delay);
			PlaySound(clip, volumeScale);
		}
	}
}
