/*
 * Drives a blower that spins up while a letter of its assembled cluster is held down and the
 * cleaning manager reports cleaning in progress, and spins down otherwise. After assembly ends,
 * letter press and release events set the active flag, and the first press fires
 * onAeratorFirstActive, which starts cleaning. Each frame the smoothed activation value sets the
 * sound's volume and pitch and the pivot's spin. While activating, a circle query also pushes
 * every hit rigidbody away from the aerator's position.
 */
using System;
using System.Collections.Generic;
using LorsaDex;
using UnityEngine;
using UnityEngine.Events;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Aerator")]
	public class Aerator : LetterClusterBehaviourBase
	{
		[Serializable]
		public class AeratorSound
		{
			public AudioSource audioSource;
			public float beginPitch = 0.75f;
			public float endPitch = 1.0f;
			public float baseVolume = 1.0f;

			/// <summary>
			/// Starts the source silent and disabled, so nothing plays until activation rises above
			/// zero.
			/// </summary>
			public void Start()
			{
				audioSource.volume = 0f;
				audioSource.enabled = false;
			}
			/// <summary>
			/// The source is enabled only above zero activation. Volume scales linearly with
			/// activation and pitch is lerped, so with the defaults an activation of 0.5 gives
			/// volume 0.5 and pitch 0.875.
			/// </summary>
			public void Update(float activationPercent)
			{ 
				if (activationPercent <= 0f)
				{
					audioSource.enabled = false;
				}
				else
				{
					audioSource.enabled = true;
				}
				audioSource.volume = activationPercent * baseVolume;
				audioSource.pitch = Mathf.Lerp(beginPitch, endPitch, activationPercent);
			}
		}
		public float                rotationSpeed = 1f;
		public float                blowRadius = 10f;
		public float                blowStrength = 1f;
		public float                blowFalloff = 1f;
		public float                smoothTime = 2f;

		public Action onAeratorFirstActive;
		public float           activationPercent = 0f;
		public Transform       rotationPivot;
		public float           upwardModifier;
		
		public AeratorSound     aeratorSound;

		bool active = false;
		bool firstActive = false;
		float currentVelocity = 0f;

		List<Vector2> hits = new List<Vector2>();

		public override void OnLetterClusterAssemble_End()
		{
			// Press listeners are attached only once assembly has ended, so touching letters while
			// they are still assembling never activates the blower.
			StartListenClick();
		}
		void StartListenClick()
		{
			foreach (var letter in LetterCluster.LettersToAssemble)
			{
				letter.onLetterDown += OnPress;
				letter.onLetterUp += OnRelease;
			}
		}
		void StopListenClick()
		{
			foreach (var letter in LetterCluster.LettersToAssemble)
			{
				letter.onLetterDown -= OnPress;
				letter.onLetterUp -= OnRelease;
			}
		}

		void OnPress(Letter letter,Vector3 cursor)
		{
			active = true;
			// Guard so the event fires once per component lifetime, on the very first press.
			if (!firstActive)
			{
				firstActive = true;
				onAeratorFirstActive?.Invoke();
			}
		}
		void OnRelease(Letter letter)
		{
			active = false;
		}

		void Awake()
		{
			activationPercent =  0f; 
		}
		void Start()
		{
			aeratorSound.Start();
		}
		void Update()
		{
			// Both conditions are required. A press before the manager has started cleaning does
			// not ramp up here, even though that first press is what starts cleaning.
			bool activate = PartToCleanByAeratorManager.Instance.CleaningInProgress && active;
			if (activate)
			{
				// Ramp up and ramp down share currentVelocity, so releasing mid-ramp carries the
				// existing momentum into the decay. The smoothing takes roughly smoothTime
				// seconds.
				activationPercent =  Mathf.SmoothDamp(activationPercent, 1f, ref currentVelocity, smoothTime);

			}
			else
			{
				activationPercent =  Mathf.SmoothDamp(activationPercent, 0f, ref currentVelocity, smoothTime); 
			}
			aeratorSound.Update(activationPercent);

			// Spin continues while activation decays and stops only once it reaches zero or below.
			if (activationPercent <= 0f) return;
			rotationPivot.Rotate(0, 0, activationPercent * rotationSpeed * Time.deltaTime);

			// While winding down after release, the pivot only spins and no force is applied.
			if (!activate) return;
		
			hits.Clear();

			// Force falls off between the inner radius and the outer radius, which is the inner
			// one plus the falloff, and both scale with activation. With blowRadius 10,
			// blowFalloff 1 and activation 0.5, the inner radius is 5 and the outer is 5.5.
			var endRadius = activationPercent * blowRadius;
			var startRadius = activationPercent * (blowRadius + blowFalloff);
		
			// A cast with a zero direction only reports colliders already overlapping the circle
			// of the outer radius.
			foreach (var hit in Physics2D.CircleCastAll(transform.position, startRadius, Vector2.zero))
			{
				var collider = hit.collider;
				var body = collider.attachedRigidbody;
				// Colliders without an attached Rigidbody2D get no force and are not recorded for
				// the gizmos.
				if (body == null)
				{
					continue;
				}
				hits.Add(hit.point);

				var relativePosition =  hit.point -(Vector2)transform.position;
				var magnitude = relativePosition.magnitude;
				// Intensity is 0 at the outer radius and 1 at or inside the inner radius. With the
				// radii 5 and 5.5 from above, a hit at distance 5.25 gets intensity 0.5.
				var intensity = Mathf.InverseLerp(startRadius, endRadius, magnitude);

				Vector2 direction;
				// A hit exactly at the centre has no direction of its own, so a direction is built
				// from a random angle instead of dividing by zero.
				if (magnitude > 0)
				{
					direction = relativePosition / magnitude;
				}
				else
				{
					var angle = UnityEngine.Random.value;
					direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
				}

				// The force is applied at a point shifted up by upwardModifier rather than at the
				// hit point, which also gives the body torque.
				body.AddForceAtPosition(direction * blowStrength * intensity ,hit.point + upwardModifier * Vector2.up , ForceMode2D.Force);
			}
		}

		/// <summary>
		/// Green shows the full-intensity radius and blue shows the outer falloff edge. Small
		/// spheres mark the hit points from the last frame that applied force.
		/// </summary>
		void OnDrawGizmos()
		{
			if (!enabled)
			{
				return;
			}
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, activationPercent * blowRadius);
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(transform.position,activationPercent * (blowRadius + blowFalloff));

			foreach (var hit in hits)
			{
				Gizmos.DrawWireSphere(hit,0.1f);
			}
		}
	}
}
