/*
 * Fades an AudioSource by multiplying a base volume by an alpha from 0 to 1. The source is
 * disabled at zero alpha and played again when alpha rises from zero. The source comes either from
 * GlobalAudioSourceManager's shared list, picked by index, or from the caller through the second
 * Initialise overload.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AudioSourceFadeController")]
	public class AudioSourceFadeController : MonoBehaviour, IFadeController
    {
        [System.Serializable]
        public class GlobalAudioSource
        {
            public bool useGlobalAudioSource = true;
            public int audioSourceIndex;
            public AudioClip clip;

            /// <summary>
            /// When set, Initialise keeps the shared source's current clip and volume and starts at
            /// full alpha, ready to fade out; otherwise it assigns clip and starts silent.
            /// </summary>
            public bool fadeOut;
        }
        public AudioSource audioSourceComponent;

        public GlobalAudioSource globalAudioSource;

        float alpha;

        public float volume = 1;

        public void Initialise()
        {
            if(globalAudioSource.useGlobalAudioSource)
            {
                audioSourceComponent = GlobalAudioSourceManager.Instance.AudioSources[globalAudioSource.audioSourceIndex];
                if (globalAudioSource.fadeOut)
                {
                    volume = audioSourceComponent.volume;
                    // Alpha is stored as 1 before SetAlpha(1), so the call sees no rise from zero
                    // and does not restart the clip already playing.
                    alpha = 1;
                    SetAlpha(1);
                }
                else
                {
                    audioSourceComponent.clip = globalAudioSource.clip;
                    SetAlpha(0);
                }
            }
        }

        public void Initialise(AudioSource audioSourceComponent)
        {
            this.audioSourceComponent = audioSourceComponent;
            volume = audioSourceComponent.volume;
            SetAlpha(0);
        }

        /// <summary>
        /// The source's volume becomes volume times alpha, so a base of 0.8 at alpha 0.5 gives 0.4.
        /// Play is called only on a step from zero or below to above zero, so further positive
        /// values do not restart the clip.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            float lastAlpha = this.alpha;
            this.alpha = alpha;
            audioSourceComponent.volume = volume * alpha;
            if(alpha <= 0)
            {
                audioSourceComponent.enabled = false;
            }
            else if(lastAlpha <= 0)
            {
                audioSourceComponent.enabled = true;
                audioSourceComponent.Play();
            }
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}
