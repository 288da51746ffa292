/*
 * Treats a press and release as a tap when it lasts under timeDetectionClick seconds and the
 * release position is less than maxDiffClickScreen from the press position. A tap makes the body
 * dynamic and applies an explosion impulse. Update then keeps adding smaller impulses every frame
 * for timeExplosion seconds.
 */
using UnityEngine;

namespace LorsaDex{
	public class OnTouchExplodeCoconut : AObjectThanCanReceiveClickNotification 
	{
		float timer;
		public float timeExplosion = 0.5f;
		float timerExplosion = 0f;
		Rigidbody body;
		public float timeDetectionClick = 0.4f;
		public float maxDiffClickScreen = 10f;
		Vector2 posClickDown = Vector2.zero;
		bool hasClickedDown = false;
		bool isExplosing = false;
		void Start(){
			body = GetComponent<Rigidbody>();
		}
		public override void OnBeginClick(Vector3 pointClicked){
			posClickDown = TouchClickLocation;
			hasClickedDown = true;
		}
		public override void OnEndClick(){
			if(timer < timeDetectionClick &&
				Vector2.Distance(posClickDown,TouchClickLocation) < maxDiffClickScreen){
				//Execute action
				body.isKinematic = false;
				body.AddExplosionForce(0.5f,transform.position,3f,3f,ForceMode.Impulse);
				timerExplosion = 0f;
				isExplosing = true;
			}
			hasClickedDown = false;
			timer = 0f;
		}
		void Update(){
			if(hasClickedDown){
				// Counts press duration only while the press is held, and OnEndClick resets it.
				// For example, a 0.3 s press passes the default 0.4 s limit.
				timer += Time.deltaTime;
			}
			if(isExplosing){
				body.AddExplosionForce(0.2f,transform.position,3f,3f,ForceMode.Impulse);
				timerExplosion += Time.deltaTime;
			}
			if(timerExplosion > timeExplosion){
				isExplosing = false;
			}
		}
	}
}
