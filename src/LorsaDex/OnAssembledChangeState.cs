/*
 * Sends one trigger to the listed animators when cluster assembly begins and another when it ends.
 * Both go through gkAnimatorUtility with its third argument false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex {
	public class OnAssembledChangeState : LetterClusterBehaviourBase {

		public List<Animator> animatorsToSendTriggerOnActivate = new List<Animator>();
		public string nameTriggerToSend;
		public string nameTriggerToSend_Begin;

	   public override void OnLetterClusterAssemble_Begin ()
		{	
			selsavio.gkAnimatorUtility.SetTrigger(animatorsToSendTriggerOnActivate,nameTriggerToSend_Begin,false);
		}


		public override void OnLetterClusterAssemble_End ()
		{	
			selsavio.gkAnimatorUtility.SetTrigger(animatorsToSendTriggerOnActivate,nameTriggerToSend,false);
		}
	}

}
