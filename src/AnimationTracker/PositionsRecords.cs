/*
 * Stores recorded motion as one Track per transform, each holding separate AnimationCurves for the
 * components of local position and local rotation. BeginRecording sizes the track list to the
 * input and marks that input as the one being recorded. Record then keys every transform at a
 * given time, and Playback evaluates the curves at any time and writes the result back. Tracks and
 * transforms are matched only by list index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AnimationTracker
{
	//-------------------------------------------------
	public class PositionsRecords : ScriptableObject
	{
		#region fields and properties

		private Input inputOfRecordInProgress;
		private bool recordInProgress;


		public List<Track> tracks = new List<Track>();


		//---------------------------------------------------------------------



		#endregion

		#region gusass
		//-------------------------------------------------
		//---------------------------------------------------------------------
		public void BeginRecording(Input input) 
		{
			// A second BeginRecording while one is open is ignored, so the first input keeps
			// ownership and its tracks are not wiped.
			if (recordInProgress)
				return;
			recordInProgress = true;
			inputOfRecordInProgress = input;
			tracks.Clear();
			for (int i = 0; i < input.transforms.Count; i++)
			{
				tracks.Add(new Track());

			}

		}

		//---------------------------------------------------------------------
		public void EndRecording(Input input) 
		{
			// Only the input that began the recording can end it.
			if (!recordInProgress || input != inputOfRecordInProgress)
				return;
			recordInProgress = false;
		}


		//---------------------------------------------------------------------
		public void Clear() 
		{
			for (int i = 0; i < tracks.Count; i++)
				tracks[i] = new Track();
		}

		//-------------------------------------------------
		public void Record(Input input, float time)
		{
			// Samples from any other input are dropped.
			if (!recordInProgress || input != inputOfRecordInProgress)
				return;

			int i = 0;
			foreach (Track track in tracks)
			{
				track.Record(time, input.transforms[i]);
				i++;
			}
		}

		//-------------------------------------------------
		public void Playback(Input input, float time)
		{
			// Playback does not check the recording state or which input it was given. It needs
			// input.transforms to have at least as many entries as there are tracks, and each
			// transform pairs with a track by index.
			int i = 0;
			foreach (Track track in tracks)
			{
				track.Playback(time, input.transforms[i]);
				i++;
			}
		}
		#endregion


		#region embedded classes
		
		//-------------------------------------------------
		[System.Serializable]
		public class Input
		{
			
			#region field and properties
			
			public List<Transform> transforms = new List<Transform>();
			
			#endregion
		}

		//-------------------------------------------------
		[System.Serializable]
		public class Track
		{
			
			#region field and properties
			
			public Vector3Curve position = new Vector3Curve();
			public QuaternionCurve rotation = new QuaternionCurve();

			#endregion

			#region gusass
			//-------------------------------------------------
			public void Record(float time, Transform transform)
			{
				// A missing or destroyed transform leaves its track without a key at this time.
				if (transform == null)
				{
					return;
				}
				position.AddKey(transform.localPosition, time);
				rotation.AddKey(transform.localRotation, time);
			}

			//-------------------------------------------------
			public void Playback(float time, Transform transform)
			{
				if (transform == null)
				{
					return;
				}
				transform.localPosition = position.Evaluate(time);
				transform.localRotation = rotation.Evaluate(time);
			}

			#endregion
			
			#region embedded classes
			
			//-------------------------------------------------
			[System.Serializable]
			public class Vector3Curve
			{
				
				#region field and properties
				
				public AnimationCurve curveX = new AnimationCurve();
				public AnimationCurve curveY = new AnimationCurve();
				public AnimationCurve curveZ = new AnimationCurve();
				
				#endregion

				#region gusass
				//-------------------------------------------------
				public void AddKey(Vector3 vector, float time)
				{
					// AnimationCurve.AddKey does not add a key at a time that already has one, so
					// a repeated time keeps the first sample.
					curveX.AddKey(time, vector.x);
					curveY.AddKey(time, vector.y);
					curveZ.AddKey(time, vector.z);
				}
				
				//-------------------------------------------------
				public Vector3 Evaluate(float time)
				{
					Vector3 vector;
					vector.x = curveX.Evaluate(time);
					vector.y = curveY.Evaluate(time);
					vector.z = curveZ.Evaluate(time);
					return vector;
				}

				#endregion
			}
			//-------------------------------------------------
			[System.Serializable]
			public class QuaternionCurve
			{
				
				#region field and properties
				
				public AnimationCurve curveX = new AnimationCurve();
				public AnimationCurve curveY = new AnimationCurve();
				public AnimationCurve curveZ = new AnimationCurve();
				public AnimationCurve curveW = new AnimationCurve();
				
				#endregion

				#region gusass
				//-------------------------------------------------
				public void AddKey(Quaternion quaternion, float time)
				{
					// Each quaternion component is keyed on its own curve, so replay between keys
					// blends the components one by one.
					curveX.AddKey(time, quaternion.x);
					curveY.AddKey(time, quaternion.y);
					curveZ.AddKey(time, quaternion.z);
					curveW.AddKey(time, quaternion.w);
				}
				
				//-------------------------------------------------
				public Quaternion Evaluate(float time)
				{
					Quaternion quaternion;
					quaternion.x = curveX.Evaluate(time);
					quaternion.y = curveY.Evaluate(time);
					quaternion.z = curveZ.Evaluate(time);
					quaternion.w = curveW.Evaluate(time);
					return quaternion;
				}

				#endregion
			}	
			
			#endregion
		}

		#endregion
	}

}
