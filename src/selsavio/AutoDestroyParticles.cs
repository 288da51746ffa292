/*
 * Destroys its GameObject once the assigned particle system has had particles and then has none
 * left. It checks the count every frame.
 */
namespace selsavio
{
    using UnityEngine;

    [AddComponentMenu("GK/Particles/AutoDestroyParticles")]
    public class AutoDestroyParticles : MonoBehaviour
    {
        public ParticleSystem particleSystemComponent;

        private bool particlesHaveSpawned;

        void Update()
        {
            // The flag keeps the object alive before the first particle appears, because the
            // particle count starts at zero.
            if (particlesHaveSpawned)
            {
                if (particleSystemComponent.particleCount <= 0)
                {
                    Destroy(this.gameObject);
                }
            }
            else if (particleSystemComponent.particleCount > 0)
            {
                particlesHaveSpawned = true;
            }
        }
    }
}
