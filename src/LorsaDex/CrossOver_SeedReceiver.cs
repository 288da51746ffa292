/*
 * When a seed collider with a non-kinematic body enters the trigger, starts the plant's growth
 * from that apple and deactivates the apple.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_SeedReceiver")]
    public class CrossOver_SeedReceiver : MonoBehaviour
    {
        public CrossOver_PlantGrowth plantGrowth;

        void OnTriggerEnter2D(Collider2D collider)
        {
            CrossOver_SeedCollider seedCollider = collider.GetComponent<CrossOver_SeedCollider>();
            // Only seeds moved by physics count; kinematic bodies are ignored.
            if (seedCollider != null && !seedCollider.body.isKinematic)
            {
                plantGrowth.StartGrowth(seedCollider.apple);
                seedCollider.apple.Active = false;
            }
        }
    }
}
