/*
 * Runs a set of non-kinematic rigidbodies either as live physics or as a baked replay through a
 * PositionsRecorder. Awake snapshots the starting state, then either destroys the bodies for
 * replay or freezes them as kinematic. OnPlay unfreezes them when simulating, and OnStop and
 * OnRuntimeRestart freeze them again. A restart also clears a recording, rewinds a replay and
 * restores the snapshot. Each runtime update while playing either advances the replay or appends a
 * recorded sample.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnimationTracker
{
	[AddComponentMenu("AnimationTracker/" + "PhysicalGroup")]
	public class PhysicalGroup : AnimatableBehaviour
	{
		#region public enum

		public enum SimulationMode
		{
			Simulate,
			Baked
		}


		#endregion

		#region field and properties

		//---------------------------------------------------------------------------
		public SimulationMode simulationMode;
		public PositionsRecorder recorder;

		public List<Rigidbody> dynamicBodies = new List<Rigidbody>();

		public bool removeColliders = false;


		private bool simulating = false;


		//---------------------------------------------------------------------
		private selsavio.PositionsSnapshot beginningSnapshot;

		bool MustSimulate
		{
			get
			{
				// Recording forces live simulation even in Baked mode, because there is nothing to
				// replay until the motion has been captured.
				return simulationMode == SimulationMode.Simulate || (recorder != null && recorder.MustRecord);
			}
		}

		/// <summary>
		/// Recording is excluded here, so MustSimulate and MustPlayback are never both true, and
		/// one update never both plays back and records.
		/// </summary>
		bool MustPlayback { get { return simulationMode == SimulationMode.Baked && recorder != null && !recorder.MustRecord; } }

		//---------------------------------------------------------------------------
		public override bool CanPlayInEditor
		{
			get
			{
					return MustPlayback;
			}
		}

		#endregion


		#region interface
		//-------------------------------------------------
		public void AutoFill()
		{
			dynamicBodies.Clear();
			List<Rigidbody> allRigidBodies = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());
			foreach (Rigidbody rb in allRigidBodies)
			{
				// Keeps only the non-kinematic bodies whose nearest PhysicalGroup is this one, so
				// nested groups keep their own bodies.
				PhysicalGroup pgAncestor = rb.GetComponentInParent<PhysicalGroup>();
				if (pgAncestor != this)
					continue;
				if (rb.isKinematic)
					continue;
				dynamicBodies.Add(rb);

			}
			if (recorder != null)
			{
				// The recorder's transform list is rebuilt in the same order as dynamicBodies,
				// which keeps track index i paired with body i.
				List<Transform> transformsToRecord = recorder.recordInput.transforms;
				transformsToRecord.Clear();
				foreach (Rigidbody rb in dynamicBodies)
				{
					transformsToRecord.Add(rb.transform);
				}
			}
		}

		#endregion

		#region gusass
		//-------------------------------------------------
		protected override void SetAnimationTime(float animationTime)
		{
			recorder.SetPlaybackTime(animationTime);
		}
		//-------------------------------------------------
		protected override void OnStartEditorPlaying()
		{
		}
		//-------------------------------------------------
		protected override void OnStopEditorPlaying()
		{
			base.OnStopEditorPlaying();
		}
		//-------------------------------------------------
		void Awake()
		{
			if (!Application.isPlaying)
				return;
			// The snapshot is taken before any body is destroyed or made kinematic, so
			// OnRuntimeRestart can restore the state from before these changes.
			beginningSnapshot = selsavio.PositionsSnapshot.CreateSnapshot(dynamicBodies);
			if (MustPlayback)
			{
				foreach (Rigidbody rb in dynamicBodies)
				{
					if (removeColliders)
					{
						foreach (Collider col in rb.GetComponents<Collider>())
						{
							Destroy(col);
						}
					}
					// Replay moves the transforms directly, so the bodies (and their colliders
					// when removeColliders is set) are removed and the list is emptied; later
					// simulate loops then run over nothing.
					Destroy(rb);
				}
				dynamicBodies.Clear();
			}
			else
			{
				foreach (Rigidbody rb in dynamicBodies)
				{
					// Bodies stay kinematic until OnPlay, so nothing falls before playback begins.
					rb.isKinematic = true;
				}
				
			}
		}
		//---------------------------------------------------------------------
		protected override void OnRuntimeUpdate()
		{
			if (RuntimePlaying)
			{
				if (MustPlayback)
				{
					recorder.Playback(DeltaTime);
				}
				if (recorder != null && recorder.MustRecord)
				{
					recorder.Record(DeltaTime);
				}
			}
		}
		//---------------------------------------------------------------------
		protected override void OnRuntimeRestart()
		{
			if (simulating)
			{
				simulating = false;
				foreach (Rigidbody rb in dynamicBodies)
				{
					rb.isKinematic = true;
				}
			}
			if (recorder != null && recorder.MustRecord)
			{
				recorder.Clear();
			}
			if (MustPlayback)
			{
				recorder.Rewind();
			}
			beginningSnapshot.Restore();
		}

		//-------------------------------------------------
		protected override void OnPlay()
		{
			if (MustSimulate)
			{
				simulating = true;
				foreach (Rigidbody rb in dynamicBodies)
				{
					rb.isKinematic = false;
					rb.WakeUp();
				}
			}
			
		}
		//-------------------------------------------------
		protected override void OnStop()
		{
			if (simulating)
			{
				simulating = false;
				foreach (Rigidbody rb in dynamicBodies)
				{
					rb.isKinematic = true;
				}
			}
			
		}
		//-------------------------------------------------
		protected override void OnRewind()
		{
			if (MustPlayback)
			{
				recorder.Rewind();
			}
		}

		#endregion
	}

}
