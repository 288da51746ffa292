/*
 * Accumulates watering time while particles hit this object and exposes it as a 0–1 percent.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/PlantGround")]
    public class PlantGround : MonoBehaviour
    {
        private float wateredTime = 0;
        public float wateringTimeNeeded = 3;
        public float WateringPercent
        {
            // For example, 1.5 s of hits with 3 s needed gives 0.5, and anything past 3 s stays at
            // 1.
            get { return Mathf.Clamp01(wateredTime / wateringTimeNeeded); }
        }

        void OnParticleCollision(GameObject particleSystemGameObject)
        {
            // Adds one frame's deltaTime for each collision callback.
            wateredTime += Time.deltaTime;
        }
    }
}
