/*
 * Clickable coconut that switches from one kinematic body to its child pieces when clicked. Child
 * box colliders are enabled and child rigidbodies become dynamic, while its own collider is
 * disabled and its own body made kinematic. Each child body then gets an explosion impulse.
 * Explosion sets HadExplode and raises OnCoconutExplode before applying forces, which lets
 * CoconutFallCounter see this coconut as exploded.
 */
using System;
using UnityEngine;

namespace LorsaDex{
	public class Coconut : AObjectThanCanReceiveClickNotification 
	{
		Rigidbody[] coconutBodies;
		BoxCollider[] coconutBoxes;
		BoxCollider ownBoxCollider;
		Rigidbody ownRigidBody;
		SpriteRenderer[] sprites;
		[SerializeField] [HideInInspector] bool hadExplode = false;		
		public float forceExplosion = 2f;
		public bool HadExplode{
			get{ return hadExplode;}
		}
		public Action OnCoconutExplode;
		void Awake(){
			coconutBodies = GetComponentsInChildren <Rigidbody>();
			if(coconutBodies.Length == 0){
				Debug.LogWarning("Coconut : no rigidbody found");
			}
			coconutBoxes = GetComponentsInChildren <BoxCollider>();
			if(coconutBoxes.Length == 0){
				Debug.LogWarning("Coconut : no boxes found");
			}
			sprites = GetComponentsInChildren <SpriteRenderer>();
			if(sprites.Length == 0){
				Debug.LogWarning("Coconut : no sprites found");
			}
			ownBoxCollider = GetComponent <BoxCollider>();
			if(ownBoxCollider == null){
				Debug.LogWarning("Coconut : no box collider");
			}
			ownRigidBody = GetComponent <Rigidbody>();
			if(ownRigidBody == null){
				Debug.LogWarning("Coconut : no rigidbody");
			}
		}
		public override void OnBeginClick(Vector3 pointClicked){	
			foreach(var box in coconutBoxes){
				box.enabled = true;
			}
			foreach(var body in coconutBodies){
				body.isKinematic = false;
			}
			// GetComponentsInChildren also returns this object's own components, so the loops
			// above may have touched its own collider and body. Setting them after the loops makes
			// these values win.
			ownBoxCollider.enabled = false;
			ownRigidBody.isKinematic = true;
			Explosion ();
		}
		public void EnabledSprites(bool enabled){
			if(sprites != null){
				foreach(var sprite in sprites){
					sprite.enabled = enabled;
				}
			}
		}
		public void Explosion(){
			hadExplode = true;
			if(OnCoconutExplode != null){
				OnCoconutExplode();
			}
			foreach(var body in coconutBodies){
				body.AddExplosionForce(forceExplosion,body.transform.position,3f,3f,ForceMode.Impulse);
			}
		}
	}
}
