/*
 * Drives a PositionsRecords asset from the scene. It holds the transforms to capture and a running
 * clock, and samples or replays them at that clock as its owner advances it by each frame's delta.
 */
using UnityEngine;
using selsavio;

namespace AnimationTracker
{
	[AddComponentMenu("AnimationTracker/" + "PositionsRecorder")]
	public class PositionsRecorder : MonoBehaviour
	{
		#region interface
		
		public bool record = false;
		public PositionsRecords recordAsset;
		
		public PositionsRecords.Input recordInput;

		float recordTime = 0;
		bool firstRecord = true;


		public bool MustRecord
		{
			get { return record && recordAsset != null; }
		}

		public void Record (float deltaTime) {

			// BeginRecording runs only on the first Record call in this component's lifetime.
			if (firstRecord)
			{
				firstRecord = false;
				recordAsset.BeginRecording(recordInput);
			}

			// Samples at the current clock before advancing it, so with a deltaTime of 0.02 the
			// keys land at 0, 0.02 and 0.04.
			recordAsset.Record(recordInput, recordTime);
			recordTime += deltaTime;
		}

		public void Playback (float deltaTime) {

			recordAsset.Playback(recordInput, recordTime);
			recordTime += deltaTime;
		}

		public PositionsSnapshot CreateSnapshot()
		{
			if (recordInput == null)
			{
				return null;
			}
			return new PositionsSnapshot(recordInput.transforms);
		}

		public void RestoreSnapshot(PositionsSnapshot snapshot)
		{
			if (snapshot == null)
			{
				return;
			}
			snapshot.Restore();
		}

		public void Clear()
		{
			recordAsset.Clear();
			recordTime = 0;
		}

		public void Rewind()
		{
			recordAsset.Playback(recordInput, 0);
			recordTime = 0;
		}

		public void SetPlaybackTime(float time)
		{
			recordAsset.Playback(recordInput, time);
		}
		
		#endregion
	}


}
