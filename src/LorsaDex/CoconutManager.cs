/*
 * Releases coconuts one at a time from a list. On a click, or on a LetterCluster letter-down event
 * when isOnMovableTree is set, the first coconut is reparented here, given an enabled collider and
 * a dynamic body, and removed from the list. The next coconut is then held kinematic with its
 * collider off. In Start every listed coconut is frozen this way, and letter subscriptions made
 * there are undone in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex{
	public class CoconutManager : AObjectThanCanReceiveClickNotification 
	{
		public bool isOnMovableTree = false;
		LetterCluster letterCluster;
		public List<Coconut> coconuts = new List<Coconut>();
		void Start(){
			if(coconuts.Count == 0){
				return;
			}
			foreach(var coco in coconuts){
				InitCoconut(coco,true,false);
			}
			InitCoconut(coconuts[0],true,false);
			if(isOnMovableTree){
				letterCluster = GetComponent <LetterCluster>();
				if(letterCluster == null){
					return;
				}
				foreach(var letter in letterCluster.LettersToAssemble){
					letter.onLetterDown += beginClickLetter;
				}
			}
		}
		void OnDestroy(){
			if(letterCluster == null){
				return;
			}
			foreach(var letter in letterCluster.LettersToAssemble){
				letter.onLetterDown -= beginClickLetter;
			}
		}
		/// <summary>
		/// Stops at the first missing component, so a coconut with no BoxCollider keeps its
		/// Rigidbody settings unchanged.
		/// </summary>
		void InitCoconut(Coconut coco,bool isKinematic,bool boxColliderEnabled){
			BoxCollider coconutBoxCollider = coco.GetComponent <BoxCollider>();
			if(coconutBoxCollider == null){
				Debug.LogWarning("Coconut manager : no boxCollider found on coconut");
				return;
			}
			coconutBoxCollider.enabled = boxColliderEnabled;
			Rigidbody coconutBody = coco.GetComponent <Rigidbody>();
			if(coconutBody == null){
				Debug.LogWarning("Coconut manager : no rigidbody found on coconut");
				return;
			}
			coconutBody.isKinematic = isKinematic;
			
		}
		public override void OnBeginClick(Vector3 pointClicked){
			// Movable trees release coconuts only through letter-down events, not through direct
			// clicks.
			if(isOnMovableTree){
				return;
			}
			if(coconuts.Count > 0){
				coconuts[0].transform.SetParent(transform);
				//enabled box collider + isKinematic = false
				InitCoconut(coconuts[0],false,true);
				//And enabled box
				var boxCollider = coconuts[0].GetComponent <BoxCollider>();
				if(boxCollider != null){
					boxCollider.enabled = true;
				}
				// Removing index 0 shifts the list, so the next coconut becomes the one to
				// release.
				coconuts.Remove(coconuts[0]);
				if(coconuts.Count > 0){
					InitCoconut(coconuts[0],true,false);
				}
			}
		}
		void beginClickLetter(Letter letter,Vector3 pointClicked){
			if(coconuts.Count > 0){
				coconuts[0].transform.SetParent(transform);
				//enabled box collider + isKinematic = false
				InitCoconut(coconuts[0],false,true);
				//And enabled box
				var boxCollider = coconuts[0].GetComponent <BoxCollider>();
				if(boxCollider != null){
					boxCollider.enabled = true;
				}
				coconuts.Remove(coconuts[0]);
				if(coconuts.Count > 0){
					InitCoconut(coconuts[0],true,false);
				}
			}
		}
	}
}
