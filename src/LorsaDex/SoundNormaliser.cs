/*
 * Limits the combined volume of AudioSources grouped by track name within one frame. Callers
 * register sources during the frame, and in LateUpdate any track whose volumes add up to more than
 * its maximum has all its sources scaled by the same ratio. The groups are then cleared for the
 * next frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SoundNormaliser")]
	public class SoundNormaliser : MonoBehaviour 
	{
		public class Track
		{
			public float volumeMax;
			public List<AudioSource> audioSources = new List<AudioSource>();
			
			/// <summary>
			/// Volumes 0.8 and 0.6 with volumeMax 1 add up to 1.4, giving a ratio of 1/1.4, so they
			/// become about 0.57 and 0.43. Sums at or below the maximum are left unchanged.
			/// </summary>
			public void Update()
			{
				float highestVolume = 0;
				float sumOfVolumes = 0;
				foreach (AudioSource source in audioSources) 
				{
					if(source == null)
						continue;
					float rawVolume = source.volume;
					if(rawVolume > highestVolume)
						highestVolume = rawVolume;
					sumOfVolumes += rawVolume;
				}
				if(sumOfVolumes <= volumeMax)
					return;
				float ratio = volumeMax / sumOfVolumes;
				foreach (AudioSource source in audioSources) 
				{
					if(source == null)
						continue;
					source.volume = source.volume * ratio;
				}
			}
		}

		static SoundNormaliser instance;
		Dictionary<string, Track> frameTracksByName = new Dictionary<string, Track>();

		List<Track> frameTracks = new List<Track>();

		public static SoundNormaliser Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Silent sources are not registered. A track's maximum is the largest volumeMax passed
		/// during the frame, because a new Track starts at 0. A source added twice is counted twice
		/// in the sum.
		/// </summary>
		public void AddToNormalizeTrackNextFrame(AudioSource audioSource, string trackName, float volumeMax = 1)
		{
            if (audioSource.volume <= 0)
                return;

            Track track;
            if(!frameTracksByName.TryGetValue(trackName, out track))
            {
                track = new Track();
                frameTracks.Add(track);
                frameTracksByName.Add(trackName, track);
            }
            track.volumeMax = Mathf.Max(track.volumeMax, volumeMax);
            track.audioSources.Add(audioSource);
		}


		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		
		/// <summary>
		/// Because the lists are cleared after processing, a source must be registered again every
		/// frame to stay normalised. Sources added after this runs wait until the next LateUpdate.
		/// </summary>
		void LateUpdate()
		{
			foreach (Track frameTrack in frameTracks) 
			{
				if(frameTrack != null)
				{
					frameTrack.Update();
				}
			}
            frameTracks.Clear();
            frameTracksByName.Clear();
		}
	}
}
