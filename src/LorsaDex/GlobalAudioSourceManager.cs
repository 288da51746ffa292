/*
 * Singleton holding a serialized set of AudioSources. When AudioStateManager signals the start of
 * menu audio, it disables every source and clears its clip. Only the instance that passes the
 * singleton check subscribes to that static event, and OnDestroy unsubscribes.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/GlobalAudioSourceManager")]
	public class GlobalAudioSourceManager : MonoBehaviour {
        [SerializeField] AudioSource[] audioSources;
		static GlobalAudioSourceManager instance = null;

		public AudioSource[] AudioSources{
			get{ return audioSources; }
		}
		public static GlobalAudioSourceManager Instance
		{
			get
			{
				return instance;
			}
		}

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

			AudioStateManager.onBeginMenuAudio += OnBeginMenuAudio;
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}

			AudioStateManager.onBeginMenuAudio -= OnBeginMenuAudio;
		}

		void OnBeginMenuAudio()
		{
            foreach (var audioSource in audioSources)
			{
				audioSource.enabled = false;
				audioSource.clip = null;
			}
		}
	}
}
