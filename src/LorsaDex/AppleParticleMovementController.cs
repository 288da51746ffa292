/*
 * Makes every live particle of the attached ParticleSystem bob on a vertical sine wave each frame.
 * Each particle's phase, frequency and amplitude are drawn from Unity's random generator after
 * seeding it with that particle's own random seed. This gives the same values on every frame, so
 * no per-particle state has to be stored.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AppleParticleMovementController")]
    [ExecuteInEditMode]
    public class AppleParticleMovementController : MonoBehaviour
    {
        private ParticleSystem particleSystemComponent;
        private ParticleSystem.Particle[] particles;

        public float frequencyMin = 1f;
        public float frequencyMax = 1f;
        public float amplitudeMin = 1f;
        public float amplitudeMax = 1f;
        public float amplitudeScale = 1f;

        private void InitializeIfNeeded()
        {
            if (particleSystemComponent == null)
                particleSystemComponent = GetComponent<ParticleSystem>();
            // The buffer is regrown whenever maxParticles rises, so GetParticles can copy every
            // live particle.
            if (particles == null || particles.Length < particleSystemComponent.maxParticles)
                particles = new ParticleSystem.Particle[particleSystemComponent.maxParticles];
        }

        void LateUpdate()
        {
            InitializeIfNeeded();

            int numParticlesAlive = particleSystemComponent.GetParticles(particles);
            // The global random state is saved here and restored after the loop, so reseeding per
            // particle leaves other users of Random undisturbed.
            Random.State randomState = Random.state;

            for (int i = 0; i < numParticlesAlive; i++)
            {
                Vector3 newPosition = particles[i].position;
                Random.seed = (int)particles[i].randomSeed;
                float phi = Random.Range(0f,2f * Mathf.PI);
                float frequency = Random.Range(frequencyMin, frequencyMax);
                float amplitude = Random.Range(amplitudeMin, amplitudeMax) * amplitudeScale;
                // Only y is replaced, so the offset is absolute rather than added. For example,
                // amplitude 2, frequency 1, phi 0 and a lifetime value of π/2 give y = 2.
                newPosition.y = amplitude * Mathf.Sin(frequency * particles[i].lifetime + phi);
                particles[i].position = newPosition;
            }
            Random.state = randomState;


            particleSystemComponent.SetParticles(particles, numParticlesAlive);
        }
    }
}
