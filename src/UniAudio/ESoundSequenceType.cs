/*
 * Lists the sound sequence types: Sequential, Shuffle and Random.
 */
using System;


namespace UniAudio
{
	public enum ESoundSequenceType
	{
		Sequential,
		Shuffle,
		Random,
	}
}
