/*
 * Scene singleton that counts registered plants and collects each one that finishes growing. When
 * the finished count reaches the registered count, the plant that completed it decides the outcome
 * by its GrowthPower. The other plants are then queued for deactivation on fade out, the light
 * movers are retargeted to the deciding plant, the watering can is stopped, and the step advances
 * after a delay. OnStartScene resets the tally for a new attempt.
 */
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_PuzzleController")]
    public class CrossOver_PuzzleController : SceneBehaviour
    {
        public Transform lightPivotTransform;
        public int debug_ForceEndAtCount = 2;
        public bool debug_ForceEnd;
        public CrossOver_PourOnClick wateringCan_pourOnClick;
        public ActivationSelector selector;
        public CrossOver_DeactivateOnFadeOut deactivateOnFadeOut;

        public float nextStepDelay = 1f;
        /// <summary>
        /// A final plant with GrowthPower at or above this selects index 0, and one below it
        /// selects index 1. For example, 1.5 selects 0 and 1.2 selects 1.
        /// </summary>
        public float successSizeTreshold = 1.4f;

        private int plantCount;
        private int plantGrown;
        private List<CrossOver_PlantGrowth> grownPlants = new List<CrossOver_PlantGrowth>();
        private SpriteRenderer[] focusedPlantSpriteRenderers;

        private static CrossOver_PuzzleController instance;

        public static CrossOver_PuzzleController Instance
        {
            get { return instance; }
        }

        public void GrowthEnd(CrossOver_PlantGrowth plantGrowth)
        {
            plantGrown++;
            grownPlants.Add(plantGrowth);

            if (plantGrown >= plantCount)
            {
                // The outcome is decided by the plant that completes the count, whichever plant
                // that is.
                bool success = plantGrowth.GrowthPower >= successSizeTreshold;
                if (success) selector.SelectedIndex = 0;
                else selector.SelectedIndex = 1;

                // The list is rebuilt each time, so plants from earlier attempts do not linger in
                // it.
                deactivateOnFadeOut.gameObjectToDeactivates.Clear();
                foreach (CrossOver_PlantGrowth otherPlantGrowth in grownPlants)
                {
                    if (otherPlantGrowth != plantGrowth)
                        deactivateOnFadeOut.gameObjectToDeactivates.Add(otherPlantGrowth.gameObject);
                }

                // Cached so that OnStartScene can put these renderers back on the Default sorting
                // layer.
                focusedPlantSpriteRenderers = plantGrowth.GetComponentsInChildren<SpriteRenderer>();

                foreach (StepBehaviour_MoveTo stepMoveTo in lightPivotTransform.GetComponentsInChildren<StepBehaviour_MoveTo>())
                {
                    stepMoveTo.target = plantGrowth.lightTarget;
                }

                wateringCan_pourOnClick.OnPlantGrowthComplete();

                StepController.Instance.NextStep(nextStepDelay);
            }
        }

        public void Register(CrossOver_PlantGrowth plantGrowth)
        {
            // Registrations accumulate for the object's lifetime; OnStartScene resets only the
            // grown tally.
            plantCount++;
        }
		
		protected override void OnAwake()
        {
            // The first instance wins, and any later one destroys its own GameObject.
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                return;
            }
        }

        protected override void OnAwakeEnd()
        {
            // Clearing only when this is the stored instance keeps a duplicate's teardown from
            // dropping the live singleton.
            if (instance == this) instance = null; 
        }
		
		protected override void OnStartScene()
        {
            plantGrown = 0;
            grownPlants.Clear();
            SetFocusedPlantRenderLayer("Default");
        }

        private void SetFocusedPlantRenderLayer(string layerName)
        {
            if (focusedPlantSpriteRenderers == null) return;
            foreach (SpriteRenderer spriteRenderer in focusedPlantSpriteRenderers)
            {
                spriteRenderer.sortingLayerName = layerName;
            }
        }
    }
}
