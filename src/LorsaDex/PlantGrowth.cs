/*
 * Mirrors the ground's watering percent into a paused animation each frame until it reaches 1. At
 * that point it raises onPlantGrowthComplete once and, if enabled, advances the step after
 * nextStepDelay.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/PlantGrowth")]
    public class PlantGrowth : MonoBehaviour
    {
        public Action onPlantGrowthComplete;
        public Animator animator;
        public PlantGround plantGround;
        private float growthPercent;
        private bool growing = true;

        public float nextStepDelay = 2f;
        public bool nextStepWhenTotalGrowth = true;

        public float GrowthPercent
        {
            get { return growthPercent; }
            // Speed 0 freezes the animator, so only this setter moves the pose.
            set { growthPercent = value; animator.Play(0, 0, value); animator.speed = 0f; }
        }

        void LateUpdate()
        {
            if (growing)
            {
                GrowthPercent = plantGround.WateringPercent;
                if(GrowthPercent >= 1f)
                {
                    // growing is cleared first, so completion fires a single time.
                    growing = false;
                    if (onPlantGrowthComplete != null)
                    {
                        onPlantGrowthComplete();
                    }
                    if(nextStepWhenTotalGrowth) StepController.Instance.NextStep(nextStepDelay);
                }
            }
        }
    }
}
