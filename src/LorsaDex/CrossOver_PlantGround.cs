/*
 * Accumulates watering time while particles hit this object and watering is allowed.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_PlantGround")]
    public class CrossOver_PlantGround : MonoBehaviour
    {
        private bool canBeWatered;
        private float wateredTime;

        public float wateringTimeNeeded = 3f;

        public bool CanBeWatered
        {
            set { canBeWatered = value; }
        }

        public float WateringPercent
        {
            // Example: 1.5 s out of 3 gives 0.5. The stored time can grow past the amount needed
            // while the percent stays at 1, and setting 0 resets the progress.
            get { return Mathf.Clamp01(wateredTime / wateringTimeNeeded); }
            set { wateredTime = value * wateringTimeNeeded; }
        }

        void OnParticleCollision(GameObject particleSystemGameObject)
        {
            if (!canBeWatered)
                return;

            // Adds one frame's deltaTime per collision callback, so watering progresses with the
            // time spent under the particles.
            wateredTime += Time.deltaTime;
        }
    }
}
