/*
 * What a Sound fills in each time it is pulled to be played: the clip, its volume and its pitch.
 */
using UnityEngine;
using System;

namespace UniAudio
{
	public class PlaySoundCommand
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float pitch = 1.0f;
	}
}
