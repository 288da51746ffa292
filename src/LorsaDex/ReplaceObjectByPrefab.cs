/*
 * On assembly end, spawns the prefab as a sibling at the pivot position computed by
 * MovePivotToOriginWhenFinish, then destroys this object at the end of the frame.
 */
using System.Collections;
using UnityEngine;

namespace LorsaDex {
	[RequireComponent(typeof(MovePivotToOriginWhenFinish))]
	public class ReplaceObjectByPrefab : LetterClusterBehaviourBase {
		
		
		public GameObject prefab;
		private GameObject instancePrefab= null;
		
		
		
		public override void OnLetterClusterAssemble_End()
		{
			// FinalPositionPivot is zero until that component's own assemble-end handler has run.
			MovePivotToOriginWhenFinish move = GetComponent<MovePivotToOriginWhenFinish>();
			
			if(move == null)
			{
				Debug.LogWarning("ReplaceObjectByPrefab : Need a MovePivotToOriginWhenFinish component");
                return;
			}
			
			if(prefab == null)
			{
				Debug.LogWarning("ReplaceObjectByPrefab : No prefab assigned");
                return;
			}
			
			
			// The instance is created without a parent and moved under this object's parent. Its
			// world position is then set to the stored pivot.
			instancePrefab = GameObject.Instantiate(prefab);
			instancePrefab.transform.SetParent(transform.parent);
			instancePrefab.transform.position = move.FinalPositionPivot;
			
			
			// wait end of frame to self destroy to prevent flaw : the object still calls  OnLetterClusterAssemble_End
			StartCoroutine( WaitEndOfFrameBeforeDestroy());
		}
		
		IEnumerator WaitEndOfFrameBeforeDestroy()
		{
			// Destroying at the end of the frame lets the current assemble-end notifications
			// finish before this object disappears.
			yield return new WaitForEndOfFrame();
			
			Destroy(gameObject);
		}

	}
}
