/*
 * When the cluster finishes assembling, moves its root by the difference between its current and
 * assembled-state barycenters. The letters stay where they are in the world, and the new root
 * position is kept for ReplaceObjectByPrefab.
 */
using UnityEngine;
using LorsaDex;

namespace LorsaDex {
	public class MovePivotToOriginWhenFinish : LetterClusterBehaviourBase {
		
		
		Vector3 finalPositionPivot = Vector3.zero;


		public Vector3 FinalPositionPivot {
			get { return finalPositionPivot; }
		}
	
	
		
		public override void OnLetterClusterAssemble_End()
		{
		    // Letters are detached first so moving the root does not drag them along. They are
		    // then reparented to the stored parent, keeping their world positions.
		    Letter[] letters = GetComponentsInChildren<Letter>();
	        foreach(Letter l in letters)
	        {
	            l.TransformParent = l.transform.parent; // store
	            l.gameObject.transform.SetParent(null);
	        }

	        // move cluster
	        LetterCluster letterCluster = GetComponent<LetterCluster>();
	        // A barycenter of (5,2,0) and an assembled-state barycenter of (1,1,0) place the root
	        // at (4,1,0).
	        transform.position = finalPositionPivot = letterCluster.Barycenter - letterCluster.Barycenter_InAssembledState;
	        
	        
	        // restore letter transformparent
	        foreach(Letter l in letters)
	        {
	            l.transform.SetParent(l.TransformParent);
	        }	        
	        
		}
	}
	
}
