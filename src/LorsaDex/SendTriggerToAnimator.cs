/*
 * Fires triggerName on one Animator picked by index. An index outside the list logs a warning and
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex{
	public class SendTriggerToAnimator : MonoBehaviour 
	{
		public string triggerName;
		public List<Animator> animatorsToSendTrigger = new List<Animator>();
		public void SendTrigger(int indexAnimator){
			if(indexAnimator >= animatorsToSendTrigger.Count ||
				indexAnimator < 0){
				Debug.LogWarning("Send trigger: wrong index");
				return;
			}
			animatorsToSendTrigger[indexAnimator].SetTrigger(triggerName);
		}
	}
}
