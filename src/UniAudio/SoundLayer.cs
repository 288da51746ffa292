/*
 * Stores a per-layer mix volume in an asset, where a layer's effective volume is its own value
 * multiplied through its chain of parent layers.
 */
using UnityEngine;
using System;

namespace UniAudio
{
	/// <summary>
	/// A sound layer controls the mix volume (and can contain prefabs which cause similar changes to the audio)
	/// these can be programmed to affect various levels of sounds (e.g. music, SFX, etc...)
	/// 
	/// Sound layers can also have parents, which allows hierarchies to be formed of audio mixes
	/// e.g. so a master volume can be applied to all sub layers
	/// </summary>
	[Serializable]
	public class SoundLayer : ScriptableObject
	{
		public float Volume
		{
			get 
			{
				if (parent==null)
					return volume;
				// This is recursive, so a master at 0.5 and a child at 0.8 give the child 0.4.
				return volume * parent.Volume;
			}
		}

		// *** Serialized data ***
		[SerializeField]
		private SoundLayer parent;
		[SerializeField]
		private float volume = 1.0f;
	}
}
