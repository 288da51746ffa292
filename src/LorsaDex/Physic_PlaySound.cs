/*
 * Plays a sound when the 2D rigidbody collides, deriving pitch from the object's vertical scale
 * and volume from its impact speed.
 */
using UnityEngine;
using LorsaDex;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/Physic_PlaySound")]
public class Physic_PlaySound : MonoBehaviour
{
    public bool deactivate;
    public AudioClip sound;
    public AudioSource audioSourceComponent;
    
    public float pitchMin = 1;
    public float pitchMax = 1;
    
    public float scaleMin = 1;
    public float scaleMax = 1;
    
    public float volumeMin;
    public float volumeMax = 1;
    
    public float velocityMin;
    public float velocityMax = 10;
    
    public bool playOnlyOnce;
    public bool setAndPlay;
    
    Rigidbody2D body;
    bool played;
    
    public float debug_Velocity;
    
	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		if(audioSourceComponent == null)
		{
			audioSourceComponent = GetComponent<AudioSource>();
		}
	}
	
	void OnCollisionEnter2D()
	{
        PlaySound();
	}
	
	/// <summary>
	/// Both mappings clamp to their ranges. With velocity 0 to 10 and volume 0 to 1, a speed of 4
	/// plays at 0.4 and any speed above 10 plays at 1. With the default scale range of 1 to 1,
	/// InverseLerp returns 0 and pitch is pitchMin.
	/// </summary>
	void PlaySound()
	{
		if(deactivate)
			return;
        if(played && playOnlyOnce)
            return;
        // played is set on the first attempt that gets past deactivate, so with playOnlyOnce only
        // that collision makes a sound.
        played = true;
        
		float scaleY = transform.localScale.y;
		float relativeScale = Mathf.InverseLerp(scaleMin, scaleMax, scaleY);
        float pitch = Mathf.Lerp(pitchMin, pitchMax, relativeScale);
        
        float speed = body.velocity.magnitude;
        debug_Velocity = speed;
        float relativeSpeed = Mathf.InverseLerp(velocityMin, velocityMax, speed);
        float volume = Mathf.Lerp(volumeMin, volumeMax, relativeSpeed);
        
        if(audioSourceComponent != null)
        {
            audioSourceComponent.pitch = pitch;
        }
        // setAndPlay writes the clip and volume straight onto the source. Otherwise playback goes
        // through UniAudio's AudioManager with the same source and volume.
        if(setAndPlay)
        {
            audioSourceComponent.clip = sound;
	            audioSourceComponent.volume = volume;
            audioSourceComponent.Play();
        }
        else
        {
            UniAudio.AudioManager.Instance.PlaySound(sound, audioSourceComponent, volume);
        }
	}
}
}
