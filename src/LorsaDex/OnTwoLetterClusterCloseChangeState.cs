/*
 * Once both anchors' clusters are assembled, places each anchor at its cluster's barycenter minus
 * its stored vector. It then fires a trigger on the listed animators whenever the anchors come
 * within distanceTrigger of each other. The trigger fires once per approach and rearms only after
 * the anchors move apart again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex {
	public class OnTwoLetterClusterCloseChangeState : LetterClusterBehaviourBase {
		
		public List<Animator> animatorsToSendTriggerOnActivate = new List<Animator>();
		public string nameTriggerToSend;
        public Anchor anchor1, anchor2;
		
		public float distanceTrigger = 2f;
		public bool needToFlatZAnchor = true;

		
		bool canCheckDistance = false;
		bool canSendTrigger = true;
		
		public override void OnLetterClusterAssemble_End ()
		{
			// If either cluster is not yet assembled, checking stays off; a later assemble-end
			// call can still enable it.
			if(anchor1.letterCluster.IsObjectAssembled == false || anchor2.letterCluster.IsObjectAssembled == false)
			{
				Debug.LogWarning("OnTwoObjectsCloseChangeState : The two anchors's object need to be assembled ");
				return ;
			}
			
			canCheckDistance = true;
			anchor1.transform.position = anchor1.letterCluster.Barycenter - anchor1.VectorToAddToAnchorFromBarycenter;
            anchor2.transform.position = anchor2.letterCluster.Barycenter - anchor2.VectorToAddToAnchorFromBarycenter;
		}


	   void OnDrawGizmos()
		{
			
			Gizmos.color = Color.red;
			if(anchor1)
			{
				Gizmos.DrawWireSphere(anchor1.transform.position,distanceTrigger);
			}
			
			Gizmos.color = Color.blue;
			if(anchor2)
			{
				Gizmos.DrawWireSphere(anchor2.transform.position,distanceTrigger);
			}
		}
		
		void Update()
		{
			if(canCheckDistance)
			{
				// Zeroing z makes the test planar: anchors at (0,0,5) and (1,0,0) are 1 apart
				// instead of about 5.1.
				if(needToFlatZAnchor)
				{
					anchor1.transform.position = new Vector3(anchor1.transform.position.x,anchor1.transform.position.y,0);
					anchor2.transform.position = new Vector3(anchor2.transform.position.x,anchor2.transform.position.y,0);
				}
				
				if(Vector3.Distance(anchor1.transform.position,anchor2.transform.position) < distanceTrigger)
				{
					// While the anchors stay close this remains false, so the trigger is not
					// repeated each frame.
					if(canSendTrigger)
					{
						canSendTrigger = false;
						foreach (Animator animator in animatorsToSendTriggerOnActivate) {
							animator.SetTrigger(nameTriggerToSend);
						}
					}
				}else{
					
					// Moving apart rearms the trigger for the next approach.
					canSendTrigger = true;
				}
			}
		}
	}
}
