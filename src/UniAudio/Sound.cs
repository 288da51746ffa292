/*
 * Holds one reusable play command per sound. Each read of NextPlaySoundCommand lets the subclass
 * rewrite that same object before returning it, while LastPlaySoundCommand returns it untouched.
 */
using UnityEngine;
using System;

namespace UniAudio
{
	/// <summary>
	/// A sound object contains a play sound command, which can be repeatedly pulled from
	/// to extract new sounds
	/// </summary>
	[Serializable]
	public abstract class Sound
	{
		protected Sound() {}
		
		private PlaySoundCommand playSoundCommand = new PlaySoundCommand();
		public PlaySoundCommand LastPlaySoundCommand { get {return playSoundCommand;} }

		// To be implemented by subclasses to do custom actions to prepare the next
		// play command
		public abstract void UpdatePlaySoundCommand(PlaySoundCommand playSoundCommand);
		
		public PlaySoundCommand NextPlaySoundCommand 
		{
			get 
			{
				// This changes the shared instance, so any command reference handed out earlier
				// sees the new values too.
				UpdatePlaySoundCommand(playSoundCommand);
				return playSoundCommand;
			}
		}
	}
}
