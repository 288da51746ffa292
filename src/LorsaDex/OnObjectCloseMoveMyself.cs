/*
 * Waits until the cluster is close to objectTransform, then animates the cluster onto it and can
 * keep following it. Checking starts on assembly, or at Start when ActivateOnObjectAssembled is
 * false. Closeness is tested every frame in Loop mode, or when a MoveLetterCluster drag ends in
 * OnUp mode. A hit sends the begin trigger and runs the Transition_Interpolate_Transform
 * coroutine. On completion it can advance StepController, enable a component, send the finish
 * trigger and message the target.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex {
	public class OnObjectCloseMoveMyself : LetterClusterBehaviourBase {

		public bool ActivateOnObjectAssembled = true;
		
		public List<Animator> animatorsToSendTriggerOnFinishMove = new List<Animator>();
		public Transition_Interpolate_Transform.Properties transition;
		
		public enum ENextStepMode
		{
			No,
			OnMoveBegin,
			OnMoveEnd
		}
		
		public ENextStepMode stepMode = ENextStepMode.No;

		public string nameTriggerOnBeginMove;
		public string nameTriggerOnFinishMove;
		public Behaviour componentToActivate;
		
		public Transform objectTransform;
		public bool followLocalScaleTarget = true;
		
		public enum DetectionType
		{
			Loop,
			OnUp
		}
		
		public DetectionType detectOn = DetectionType.OnUp;
		
		
		public bool followObjectTransformOnceAttached = true;
		public bool alsoFollowObjectScaleOnceAttached = true;
		
		public float distanceTrigger = 2f;
		
		
		public bool useContainerAndContainee = false;
		public selsavio.gkShapeBase container;
		public selsavio.gkShapeBase containee;
		
		
		
		
		/// <summary>
		/// Cleared on the first hit, so the move starts only once.
		/// </summary>
		[HideInInspector]
		public bool canCheckDistance = false;
		
		public bool SendMessageToTarget = false;
		
		public bool GetBlockRayOnceClicked()
		{
			return false;
		}
		
		
		#region LetterClusterSpecific

		/// <summary>
		/// In container mode, asks whether container contains containee. Otherwise the 3D distance
		/// to objectTransform must be below distanceTrigger: 1.5 passes against the default 2.
		/// </summary>
		bool IsCloseEnough
		{
			get
			{
				if(useContainerAndContainee)
				{
					return container.Contains(containee);	
				}else
				{
					return Vector3.Distance(objectTransform.position,transform.position) < distanceTrigger;
				}
			}
		}
		
		void Start()
		{
			// When not waiting for assembly, detection starts at once.
			if(ActivateOnObjectAssembled == false)
			{
				canCheckDistance = true;
				StartListenToDragEndIfNeeded();
			}
		}
		
		
		void OnDestroy()
		{
			StopListenToDragEndIfNeeded();
		}
		
		public override void OnLetterClusterAssemble_End ()
		{
			canCheckDistance = true;
			StartListenToDragEndIfNeeded();
		}
		
		private void StartListenToDragEndIfNeeded()
		{
			// Only OnUp mode subscribes. Without a MoveLetterCluster on this same object, OnUp
			// mode is never reached.
			if(detectOn == DetectionType.OnUp)
			{
				MoveLetterCluster effector = GetComponent<MoveLetterCluster>();
				
				if(effector != null)
				{	
					effector.onEndDrag+= OnUp;
				}
			}
		}
		
		private void StopListenToDragEndIfNeeded()
		{
			// Unsubscribes regardless of mode; removing a handler that was never added has no
			// effect.
			MoveLetterCluster effector = GetComponent<MoveLetterCluster>();
			
			if(effector != null)
			{
				effector.onEndDrag -= OnUp;
			}
		}
		#endregion
		
		
		void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			if(objectTransform)
			{
				Gizmos.DrawWireSphere(objectTransform.position,0.1f);
			}
			
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(transform.position,0.1f);

			// The trigger spheres below are not used by container mode.
			if(useContainerAndContainee)
			{
				return ;
			}
			
			
			Gizmos.color = Color.red;
			if(objectTransform)
			{
				Gizmos.DrawWireSphere(objectTransform.position,distanceTrigger);
			}
			
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(transform.position,distanceTrigger);
		}
		
		
		void OnUp()
		{
			Debug.Log("OnUp");
			// A disabled component still receives the drag-end event, so this check stops it from
			// acting.
			if(enabled == false)
			{
				return;
			}
			
            if(canCheckDistance && IsCloseEnough)
            {
                // OnMoveBegin advances the step before the move; OnMoveEnd mode waits for the
                // OnMoveEnd callback.
                if(stepMode == ENextStepMode.OnMoveBegin)
                {
                    StepController.Instance.NextStep();
                }

                selsavio.gkAnimatorUtility.SetTrigger(animatorsToSendTriggerOnFinishMove, nameTriggerOnBeginMove, false);
                canCheckDistance = false;
                StartMovement();
				
				MoveLetterCluster effector = GetComponent<MoveLetterCluster>();
				if(effector != null)
				{
					// This drag-end path also blocks further dragging; the Loop path in Update
					// does not.
					effector.BlockDragging();
				}
            }
		}
		
		
		/// <summary>
		/// Set in OnMoveEnd. From then on, Update snaps position, and optionally scale, to
		/// objectTransform every frame.
		/// </summary>
		bool hasFinishMove = false;
		void Update()
		{
			if(hasFinishMove && followObjectTransformOnceAttached)
			{
				transform.position = objectTransform.position;

				if(alsoFollowObjectScaleOnceAttached)
				{
					if(followLocalScaleTarget == false)
					{
						// With followLocalScaleTarget false, the target's world scale is copied
						// into this local scale; with it true, the target's local scale is copied.
						transform.localScale = objectTransform.lossyScale;
					}else{
						transform.localScale = objectTransform.localScale;
					}
				}

			}
			
			if( canCheckDistance && detectOn==DetectionType.Loop && IsCloseEnough)
			{
				if(stepMode == ENextStepMode.OnMoveBegin)
				{
					StepController.Instance.NextStep();
				}

				selsavio.gkAnimatorUtility.SetTrigger(animatorsToSendTriggerOnFinishMove, nameTriggerOnBeginMove, false);
				canCheckDistance = false;
				StartMovement();
			}
		}
		
		
		
		private void StartMovement()
		{
			// Runs as a coroutine on this component, so deactivating or destroying this GameObject
			// stops it before OnMoveEnd is called.
			StartCoroutine(Transition_Interpolate_Transform.DoTransition(this.transform,Vector3.zero,objectTransform.lossyScale,objectTransform,this.transition,OnMoveEnd));
				
		}
		
		void OnMoveEnd()
		{
			if(stepMode == ENextStepMode.OnMoveEnd)
			{
				StepController.Instance.NextStep();
			}
			
			
			if(componentToActivate != null)
			{
				componentToActivate.enabled = true;
			}
			
			
			
			
			// Setting this starts the per-frame following in Update.
			hasFinishMove = true;
			
			selsavio.gkAnimatorUtility.SetTrigger(animatorsToSendTriggerOnFinishMove,nameTriggerOnFinishMove,false);
			
			
			if(objectTransform && SendMessageToTarget)
			{
				// SendMessage calls ElementMovedTo, passing this object, on each component of the
				// target that defines it. With the default options, Unity logs an error when no
				// receiver exists.
				objectTransform.gameObject.SendMessage("ElementMovedTo",gameObject);
			}
		}
	}
	
}
