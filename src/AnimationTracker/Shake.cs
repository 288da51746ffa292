/*
 * Builds a procedural shake from three sine waves for position and three for rotation, each with
 * its own amplitude, frequency and phase. A Shake component advances an oscillation time and
 * evaluates either a shared ShakeParametersAsset or its own inline parameters. The result is
 * scaled by animatableShakePercent and written into a ShakeOutput, which overwrites the local
 * position and rotation of the shaken transform. Stop, rewind and restart all return to time 0.
 */
using UnityEngine;
using System;

namespace AnimationTracker
{
	/// <summary>
	/// Lets several Shake components share one set of parameters stored as an asset.
	/// </summary>
	public class ShakeParametersAsset : ScriptableObject
	{

		#region field and properties

		public ShakeParameters shakeParameters = new ShakeParameters();
		
		#endregion
	}

	// Not Mono Behaviour
	// Just evaluate and output the translation and the rotation values to be applied
	[Serializable]
	public class ShakeParameters
	{
		#region field and properties

		public ShakeVector position = new ShakeVector();

		public ShakeVector rotation = new ShakeVector();

		#endregion

		#region gusass
		//-------------------------------------------------
		public void Evaluate (float time, float percent, ref ShakeOutput output)
		{
			// percent scales both offsets linearly: 0.5 halves every amplitude, and 0 gives no
			// offset.
			output.positionOffset = position.Evaluate (time) * percent;
			output.rotationOffset = rotation.Evaluate (time) * percent;
		}

		#endregion

		#region embedded classes

		//-------------------------------------------------
		[Serializable]
		public class ShakeVector
		{

			#region field and properties
			
			public ShakeValue x;
			public ShakeValue y;
			public ShakeValue z;
			
			#endregion

			#region gusass
			//-------------------------------------------------
			public Vector3 Evaluate (float time)
			{
				Vector3 output;
				output.x = x.Evaluate (time);
				output.y = y.Evaluate (time);
				output.z = z.Evaluate (time);
				return output;
			}
			
			#endregion

		}

		//-------------------------------------------------
		[Serializable]
		public class ShakeValue
		{

			#region field and properties
			
			public float amplitude;
			public float phase;
			public float frequency = 10; // cycles per second
			
			#endregion
			//-------------------------------------------------
			public float Evaluate (float time)
			{
				// Phase is in radians. Example: with frequency 10 and phase 0, time 0.025 gives
				// sin(π/2) = 1, the full amplitude; at time 0.05 the value is back to 0.
				return Mathf.Sin (2 * Mathf.PI * time * frequency + phase) * amplitude;
			}

		}

		#endregion
	}

	//-------------------------------------------------
	[Serializable]
	public class ShakeOutput
	{

		#region field and properties
		
		public Vector3 positionOffset;
		public Vector3 rotationOffset;
		
		#endregion

		#region gusass
		//-------------------------------------------------
		public void ApplyToTransform (Transform transform)
		{
			// Overwrites rather than adds, so the shaken transform rests at zero position and
			// identity rotation relative to its parent. rotationOffset is read as Euler angles in
			// degrees.
			transform.localPosition = positionOffset;
			transform.localRotation = Quaternion.Euler (rotationOffset);

		}

		#endregion
	}

	[AddComponentMenu("AnimationTracker/" + "Shake")]
	public class Shake : AnimatableBehaviour
	{
		#region field and properties

		public Transform shakedTransform;
		public ShakeParametersAsset sharedShakeParameters;
		public ShakeParameters shakeParameters = new ShakeParameters ();
		public ShakeParameters ShakeParameters
		{
			get
			{
				// A shared asset, when assigned, takes precedence over the inline parameters.
				if (sharedShakeParameters != null)
				{
					return sharedShakeParameters.shakeParameters;
				}

				return shakeParameters;
			}
		}
		public float animatableShakePercent = 1;

		ShakeOutput shakeOutput = new ShakeOutput ();


		float currentOscilationTime;
		
		#endregion

		#region gusass
		//-------------------------------------------------
		public override bool CanPlayInEditor
		{
			get
			{
				// Can play in the editor only when there is a transform to shake.
				return shakedTransform != null;
			}
		}

		//-------------------------------------------------
		public void ApplyCurrentShakedTransform (Transform transformToModify)
		{
			if (transformToModify == null)
			{
				return;
			}
			shakeOutput.ApplyToTransform (transformToModify);
		}

	
		//-------------------------------------------------
		protected override void SetAnimationTime (float animationTime)
		{
			SetOscilationTime (animationTime);
		}

		//---------------------------------------------------------------------
		protected override void OnRuntimeUpdate ()
		{
			if (RuntimePlaying)
			{
				// While playing, runtime time advances by Time.deltaTime; SetAnimationTime instead
				// jumps straight to the given time.
				currentOscilationTime += Time.deltaTime;
				SetOscilationTime (currentOscilationTime);
			}
		}
		
		//---------------------------------------------------------------------
		protected override void OnRuntimeRestart ()
		{
			// At time 0 each axis sits at sin(phase) × amplitude, which is zero only when that
			// axis's phase is zero.
			SetOscilationTime (0);
		}
		
		//---------------------------------------------------------------------
		protected override void OnPlay ()
		{
		}
		
		//---------------------------------------------------------------------
		protected override void OnStop ()
		{
			SetOscilationTime (0);
		}
		
		//---------------------------------------------------------------------
		protected override void OnRewind ()
		{
			SetOscilationTime (0);
		}
		
		//---------------------------------------------------------------------
		void SetOscilationTime (float oscilationTime)
		{
			// Stores the time so runtime updates continue from it, then evaluates and applies in
			// one step.
			currentOscilationTime = oscilationTime;
			ShakeParameters.Evaluate (oscilationTime, animatableShakePercent, ref shakeOutput);
			ApplyCurrentShakedTransform (shakedTransform);
		}



		#endregion
	}

}
