/*
 * Drives one plant's growth in the cross-over puzzle. Each frame the ground's watering percent is
 * mirrored into the animation's normalized time, and the plant's scale follows GrowthPower.
 * OnEnable resets the plant to either a growing plant or an empty seed receiver. StartGrowth,
 * called when a seed lands, copies the apple's power and ramps the plant up to startGrowthPercent
 * before watering is allowed. Reaching appleGrowthEndPercent notifies the child apples and the
 * puzzle controller once, and picking up an apple advances the step once.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_PlantGrowth")]
    public class CrossOver_PlantGrowth : MonoBehaviour
    {
		// Public Properties
        public Animator animator;
        public CrossOver_PlantGround plantGround;
        public bool startCanGrow;
        public Transform plantSizeTransform;
        public Collider2D plantDirtCollider;
        public Collider2D seedReceiverCollider;
        public Transform lightTarget;
		
		// Public Settings
        public float nextStepDelay = 2f;
        public float startGrowthPercent = 0.2f;
        public float startGrowthPower = 1f;
        public float appleGrowthEndPercent = .85f;
        public float initialGrowthDuration = .5f;

		// Private Members
        private bool growing = true;
        private float growthPercent = -1;
        private float growthPower;
        /// <summary>
        /// One-shot flags, rearmed in OnEnable, so each growth cycle fires its pickup step and its
        /// growth-end notice only once.
        /// </summary>
        private bool waitForApplePickUp = true;
        private bool waitForAppleGrowthEnd;		
		
		// Public Accessors
        public float GrowthPower
        {
            get { return growthPower; }
            set { 
                growthPower = value; 
                // Scale is uniform: a power of 1.2 gives a localScale of (1.2, 1.2, 1.2).
                plantSizeTransform.localScale = growthPower * Vector3.one;
            }
        }

        public float GrowthPercent
        {
            get { return growthPercent; }
            set {
                growthPercent = value;
                // Writing the percent back to the ground keeps both in step, including when the
                // coroutine or OnEnable sets it directly.
                plantGround.WateringPercent = value;
                // Play is called with state hash 0 on layer 0 and the percent as normalized time,
                // so the animation is scrubbed to that point rather than played.
                animator.Play(0, 0, value);
            }
        }
		
		// Private Accessors
        private bool CanGrow
        {
            set { plantGround.CanBeWatered = value; }
        }
		
		// Public Methods
        public void StartGrowth(CrossOver_Apple apple)
        {
            plantDirtCollider.gameObject.SetActive(true);
            seedReceiverCollider.gameObject.SetActive(false);
            GrowthPower = apple.GrowthPower;

            StartCoroutine(InitialGrowth());
        }

        public void NotifyApplePickUp()
        {
            // Picking up any apple stops further watering, even after the first pickup.
            CanGrow = false;
            if (waitForApplePickUp)
            {
                waitForApplePickUp = false;
                StepController.Instance.NextStep();
            }
        }
		
		// Lifetime Update
        void Awake()
        {
            // The controller's plantCount is built from these calls, one per plant.
            CrossOver_PuzzleController.Instance.Register(this);
        }

        void OnEnable()
        {
            CanGrow = startCanGrow;
            GrowthPower = startGrowthPower;
            waitForAppleGrowthEnd = true;
            waitForApplePickUp = true;

            // A plant that starts growable shows the dirt collider and hides the seed receiver.
            // Otherwise it waits for a seed, with growth at zero.
            if (startCanGrow)
            {
                GrowthPercent = startGrowthPercent;
                growing = true;

                plantDirtCollider.gameObject.SetActive(true);
                seedReceiverCollider.gameObject.SetActive(false);
            }
            else
            {
                seedReceiverCollider.gameObject.SetActive(true);
                plantDirtCollider.gameObject.SetActive(false);
                GrowthPercent = 0f;
            }
        }

        void LateUpdate()
        {
            if (growing)
            {
                GrowthPercent = plantGround.WateringPercent;

                // Example: with appleGrowthEndPercent at 0.85, the first frame the ground reaches
                // 0.85 or more fires OnPlantGrowthEnd, and the flag prevents any repeat.
                if (waitForAppleGrowthEnd && GrowthPercent >= appleGrowthEndPercent)
                {
                    waitForAppleGrowthEnd = false;
                    OnPlantGrowthEnd();
                }

                // Once the percent reaches 1, per-frame syncing stops.
                if (GrowthPercent >= 1f)
                {
                    growing = false;
                }
            }
        }
		
		// Private Methods
        private void OnPlantGrowthEnd()
        {
            // Inactive apples are included, so hidden apples also learn that growth has ended.
            foreach (CrossOver_Apple apple in GetComponentsInChildren<CrossOver_Apple>(true))
            {
                apple.NotifyPlantGrowthEnd();
            }

            CrossOver_PuzzleController.Instance.GrowthEnd(this);
        }
		
		// Coroutine
        private System.Collections.IEnumerator InitialGrowth()
        {
            float elapsedTime = 0;
            float percent = 0f;
            // Ramps from 0 to startGrowthPercent over initialGrowthDuration. For example, with a
            // duration of 0.5, 0.25 s elapsed sets half of startGrowthPercent. The last pass can
            // give percent above 1, so the final value may slightly exceed startGrowthPercent.
            while (percent < 1f)
            {
                elapsedTime += Time.deltaTime;
                percent = elapsedTime / initialGrowthDuration;

                GrowthPercent = startGrowthPercent * percent;

                yield return null;
            }

            // The ground accepts watering only after the ramp has finished.
            CanGrow = true;
            growing = true;
        }
    }
}
