/*
 * Singleton that plays a voice-over by finding the clip whose name equals the given ID and
 * starting it on this object's AudioSource. An unknown ID does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/VoiceOverManager")]
	public class VoiceOverManager : MonoBehaviour
    {
        static VoiceOverManager instance;
        public static VoiceOverManager Instance {  get { return instance; } }
        // The voice-over clips, each named after its localisation ID.
        public List<AudioClip> voiceOverClips = new List<AudioClip>();
        public void PlayVoiceOver(string voiceOverId)
        {
            // Find returns the first match, so when names repeat, the earliest clip in the list is
            // played.
            var clip = voiceOverClips.Find(c => c.name == voiceOverId);
            if (clip == null)
                return;
            // Assigning the clip and calling Play replaces any voice-over already playing on this
            // source.
            var source = GetComponent<AudioSource>();
            source.clip = clip;
            source.Play();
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

		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}
}
