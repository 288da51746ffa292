/*
 * A sound made of several clips. Each new play command takes the next clip according to the
 * sequence type: in order (looping back to the first), shuffled (every clip once per round, in a
 * new random order each round) or picked at random every time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace UniAudio
{
	[Serializable]
	public class SoundSequence : Sound
	{
		public ESoundSequenceType sequenceType = ESoundSequenceType.Sequential;
		public List<AudioClip> clips = new List<AudioClip>();
		public float volume = 1.0f;
		public float pitch = 1.0f;

		[NonSerialized]
		private int sequentialIndex = -1;
		[NonSerialized]
		private List<int> shuffledIndices = new List<int>();

		public override void UpdatePlaySoundCommand(PlaySoundCommand playSoundCommand)
		{
			playSoundCommand.clip = clips.Count > 0 ? clips[NextClipIndex()] : null;
			playSoundCommand.volume = volume;
			playSoundCommand.pitch = pitch;
		}

		private int NextClipIndex()
		{
			switch (sequenceType)
			{
				case ESoundSequenceType.Shuffle:
					if (shuffledIndices.Count == 0)
						Shuffle();
					int index = shuffledIndices[shuffledIndices.Count - 1];
					shuffledIndices.RemoveAt(shuffledIndices.Count - 1);
					return index;

				case ESoundSequenceType.Random:
					return UnityEngine.Random.Range(0, clips.Count);

				default:
					sequentialIndex = (sequentialIndex + 1) % clips.Count;
					return sequentialIndex;
			}
		}

		private void Shuffle()
		{
			for (int i = 0; i < clips.Count; i++)
				shuffledIndices.Add(i);
			for (int i = shuffledIndices.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				int swapped = shuffledIndices[i];
				shuffledIndices[i] = shuffledIndices[j];
				shuffledIndices[j] = swapped;
			}
		}
	}
}
