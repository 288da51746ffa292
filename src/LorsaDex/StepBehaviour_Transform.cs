/*
 * Moves an object between two stored local poses: one for when its step is active, one for when it
 * is not. In edit mode each state change first records the current transform into the state being
 * left, so a pose is authored by placing the object and then switching state. In play mode the
 * target pose is applied by a transition coroutine when that transition allows it, or snapped
 * otherwise. The transitions' onEnd callbacks let other components react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	public class StepBehaviour_Transform : StepBehaviour_ActivityBase
	{
		[Serializable]
		public class StateProperties
		{
			/// <summary>
			/// False until CopyFrom has run; an invalid state is never applied.
			/// </summary>
			public bool valid;

			public Vector3		position;
			public Quaternion	rotation;
			public Vector3		scale;

			public
			void	CopyFrom(Transform transform)
			{
				valid = true;
				position = transform.localPosition;
				rotation = transform.localRotation;
				scale	 = transform.localScale;
			}

			public
			void	CopyTo(Transform transform, bool onlyScale)
			{
				if (!valid)
					return;
				// onlyScale leaves position and rotation untouched and applies the scale alone.
				if (!onlyScale)
				{
					transform.localPosition = position;
					transform.localRotation = rotation;
				}
				transform.localScale	 = scale;
			}
		}
		
		[Serializable]
		public class Transition
		{
			public Action onEnd;

			public bool useTransition;
			
			public Transition_Interpolate_Transform.Properties transition = new Transition_Interpolate_Transform.Properties(2);
			
			public Transition(bool useTransition) 
			{ 
				this.useTransition = useTransition; 
			}
			
			/// <summary>
			/// Only the z euler angle of the stored rotation is handed to the transition.
			/// </summary>
			public IEnumerator	DoTransition(Transform transform, StateProperties state)
			{
				yield return Transition_Interpolate_Transform.DoTransition(transform, 
					state.position, state.rotation.eulerAngles.z, state.scale, 
					transform.parent, transition, onEnd); 
			}
		}
		
		public enum EState { OnStep, OutOfStep }
		
		public Transition	transition_In;
		
		public EState					state = EState.OutOfStep;
		
		public EState State { 
			get { return _state; } 
			// Assigning the current value does nothing. A change also mirrors into the public
			// state field and applies the new state's pose.
			set { if (_state != value) { _state = value; state = _state; OnStateChange(); }  }
		}
		protected override void OnActiveChange(bool active)
		{
			if (active)
				State = EState.OnStep;
			else
				State = EState.OutOfStep;
		}

		private void OnStateChange()
		{
			switch (_state)
			{
				case EState.OnStep:			StartOnStep(true); break;
				case EState.OutOfStep:		StartOutOfStep(true); break;
				default: StartOutOfStep(true); break;
			}
		}
		private void StartOnStep(bool saveOtherState = true)
		{
			if (saveOtherState)
				SaveStateProperties(outOfStepStateProperties);
			SetStateProperties(onStepStateProperties, transition_In);
		}
		private void StartOutOfStep(bool saveOtherState = true)
		{
			if (saveOtherState)
				SaveStateProperties(onStepStateProperties);			
			SetStateProperties(outOfStepStateProperties, transition_Out);
		}
		private void SaveStateProperties(StateProperties stateProperties)
		{
			// Poses are recorded only in edit mode; at play time the authored poses stay fixed.
			if (Application.isPlaying)
				return ;
			
			stateProperties.CopyFrom(this.transform);
		}
		private void SetStateProperties(StateProperties stateProperties, Transition transition)
		{
			if (!stateProperties.valid)
				return ;
			// A transition runs only in play mode, when enabled for that direction, after the
			// first update and on an active, enabled component. Any other case snaps to the pose.
			if (Application.isPlaying && transition.useTransition && !FirstUpdate && isActiveAndEnabled)
				TransitionToStateProperties(stateProperties, transition);
			else
				RestoreStateProperties(stateProperties, transition);
		}
		private void RestoreStateProperties(StateProperties stateProperties, Transition transition)
		{
			if (!stateProperties.valid)
				return;
			
			stateProperties.CopyTo(this.transform, transition.transition.onlyScale);
		}
		private void TransitionToStateProperties(StateProperties stateProperties, Transition transition)
		{
			StartCoroutine(transition.DoTransition(this.transform, stateProperties));
		}

		public Transition	transition_Out = new Transition(true);
		
		// Based on the value of the State on inspector
		// They will be sounded as the current behaviour state to use
		[SerializeField, HideInInspector]	
		EState				_state = EState.OutOfStep;
		[SerializeField, HideInInspector]	
		StateProperties		onStepStateProperties = new StateProperties();
		[SerializeField, HideInInspector]	
		StateProperties		outOfStepStateProperties = new StateProperties();
	}
}
