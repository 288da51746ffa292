/*
 * Sets the particle system's start size to sizeMax × sizePercent every LateUpdate, in edit mode
 * too, so animating sizePercent resizes newly emitted particles. For example, 4 × 0.5 gives 2.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/GazMaskSmokeParticleController")]
	[ExecuteInEditMode]
	public class GazMaskSmokeParticleController : MonoBehaviour
	{
		ParticleSystem particleSystemComponent;
		ParticleSystem.Particle[] particles;

		public float sizeMax = 4f;
		public float sizePercent = 1f;

		void InitializeIfNeeded()
		{
			if (particleSystemComponent == null)
				particleSystemComponent = GetComponent<ParticleSystem>();
			if (particles == null || particles.Length < particleSystemComponent.maxParticles)
				particles = new ParticleSystem.Particle[particleSystemComponent.maxParticles];
		}

		void LateUpdate ()
		{
			InitializeIfNeeded();
			particleSystemComponent.startSize = sizeMax * sizePercent;
		}
	}

}
