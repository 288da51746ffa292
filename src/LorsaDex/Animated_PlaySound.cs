/*
 * Plays a sound once each time the animatable playSound flag turns true. It either assigns the
 * clip to the AudioSource and plays it, or goes through UniAudio.AudioManager with a volume.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Animated_PlaySound")]
	public class Animated_PlaySound : MonoBehaviour
	{	
		public bool playSound = false;
		public AudioClip sound = null;
		public AudioSource audioSourceComponent;
		bool soundPlayed = false;
		public float volume = 1f;
		public float pitch = 1f;
		public bool setAndPlay = false;

		void Awake()
		{
			if(audioSourceComponent == null){
				audioSourceComponent = GetComponent<AudioSource>();
			}
		}
		
		void OnEnable()
		{
			soundPlayed = false;
			playSound = false;
		}
		
		void Update()
		{
			if (playSound == true)
			{
				// soundPlayed stays latched until playSound goes false again, so a flag held true
				// for many frames plays only once.
				if (soundPlayed == false)
				{
					soundPlayed = true;
					if(audioSourceComponent != null){
						audioSourceComponent.pitch = pitch;
					}
					if(setAndPlay){
						audioSourceComponent.clip = sound;
						audioSourceComponent.Play();
					}else{
						UniAudio.AudioManager.Instance.PlaySound(sound, audioSourceComponent, volume);
					}
				}
			}
			else
				soundPlayed = false;
		}
	}
}
