/*
 * Asset wrapper that returns its serialized sound sequence as the asset's Sound.
 */
using UnityEngine;
using System;

namespace UniAudio
{
	[Serializable]
	public class SoundSequenceAsset: SoundAsset
	{
		public SoundSequence soundSequence;

		public override Sound Sound
		{
			get {return soundSequence;}
		}
	}
}
