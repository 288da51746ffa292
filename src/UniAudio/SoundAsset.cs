/*
 * Abstract ScriptableObject base that lets sound data live in an asset file, with each subclass
 * exposing its data as a Sound.
 */
using UnityEngine;
using System;

namespace UniAudio
{
	/// <summary>
	/// Sound asset is a scriptable object, that allows sound data to be contained and saved in an asset file,
	/// and accessed from various other methods
	/// </summary>
	[Serializable]
	public abstract class SoundAsset: ScriptableObject
	{
		protected SoundAsset() {}

		public abstract Sound Sound { get; }
	}
}
