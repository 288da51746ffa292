/*
 * After the cluster assembles, listens for press and release events, either from an assigned
 * gkButton or from every letter to assemble. It sends press, release and click triggers to the
 * listed animators. A release counts as a click when it comes within timeDetectionClick seconds of
 * the press and within maxDiffClickScreen of the press location.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex {
	public class OnClickChangeState : LetterClusterBehaviourBase {

		public List<Animator> animatorsToSendTriggerOnClick = new List<Animator>();
		
		public string nameTriggerToSendOnRelease;
		public string nameTriggerToSendOnPress;
		public string nameTriggerToSendOnClick;
		
		public bool forceAnimatorEnable = false;
				
		public selsavio.gkButton button;
	
		public float timeDetectionClick = 0.4f;
		public float maxDiffClickScreen = 10;
		
		float timer = 0;
		
		bool hasClickedDown = false;
		Vector2 posClickDown = Vector2.zero;
		
		/// <summary>
		/// Set from the pressed letter; with a gkButton it keeps its last value, which starts at 0.
		/// </summary>
		int fingerId;


		public Vector2 TouchClickLocation {
			get {
				return ScreenClickArea.GetTouchClickLocation(this.fingerId);
			}
		}
		
		public override void OnLetterClusterAssemble_End ()
		{
			if(button != null)
			{
				button.onDown += OnDown;
				button.onUp += OnUp;
			}else{
				foreach (Letter letter in LetterCluster.LettersToAssemble) {
					letter.onLetterDown +=	beginClick;	
					letter.onLetterUp+=	endClick;
				}
			}
		}
		
		void OnDown()
		{
			posClickDown = TouchClickLocation;
			hasClickedDown = true;
			
			// Clearing a pending release trigger keeps a stale one from firing right after the new
			// press.
			ResetTrigger(nameTriggerToSendOnRelease);
			SetTrigger(nameTriggerToSendOnPress);
		}
		
		void OnUp()
		{
			SetTrigger(nameTriggerToSendOnRelease);

			// With the defaults 0.4 and 10, a release 0.3 s after the press and 4 units from the
			// press point sends the click trigger.
			if( timer < timeDetectionClick && Vector2.Distance(posClickDown, TouchClickLocation  ) < maxDiffClickScreen )
			{
				SetTrigger(nameTriggerToSendOnClick);
			}
			hasClickedDown = false;
			timer = 0;
		}
		
		
		void beginClick(Letter letter,Vector3 pointClicked) {
            this.fingerId = letter.fingerId;
			OnDown();
		}
		
		void endClick(Letter letter) {
			OnUp();
		}
		
		void Update()
		{
			if(hasClickedDown)
			{
				// The timer counts only between a press and its release, and OnUp resets it.
				timer+=Time.deltaTime;
			}
		}

		
		void ResetTrigger(string triggerName)
		{
			selsavio.gkAnimatorUtility.ResetTrigger(animatorsToSendTriggerOnClick,triggerName);
		}
		
		void SetTrigger(string triggerName)
		{
			selsavio.gkAnimatorUtility.SetTrigger(animatorsToSendTriggerOnClick,triggerName,forceAnimatorEnable);
		}
		
	}
}
