/*
 * When its step becomes active in play mode, plays a sound through UniAudio's AudioManager, either
 * at once or after a delay.
 */
using UnityEngine;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/StepBehaviour_PlaySound")]
public class StepBehaviour_PlaySound : StepBehaviour_ActivityBase 
{
	public AudioClip sound;
	public float volume = 1;
	public float delay;
	public bool setAndPlay;

    protected override void OnActiveChange(bool active)
    {
        if (!Application.isPlaying) 
            return;
        if (active)
        {
            InvokePlaySound();
        }
    }
    
	void InvokePlaySound()
	{
		if(delay <= 0)
		{
			PlaySound();
		}
		else
		{
			// Invoke finds the method by its name string, so renaming PlaySound breaks the delayed
			// path without a compile error.
			Invoke("PlaySound", delay);
		}
	}
	
	void PlaySound()
	{
		if(setAndPlay)
		{
			UniAudio.AudioManager.Instance.SetAndPlaySound(null, sound, volume, false, 1f);
		}
		else
		{
			UniAudio.AudioManager.Instance.PlaySound(sound, volume);
		}
	}
}
}
