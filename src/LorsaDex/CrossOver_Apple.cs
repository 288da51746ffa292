/*
 * Keeps the apple's drag handle unclickable until the plant reports that growth has ended, and
 * disables it again on every level restart. GrowthPower scales the plant's growth power by
 * localGrowthPower, so 2 times 0.5 gives 1. Active shows or hides the whole dragging object.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_Apple")]
    public class CrossOver_Apple : MonoBehaviour
    {
        public gkDragging_Pull_gkJoint draggingPull;
        public CrossOver_PlantGrowth plantGrowth;
        public float localGrowthPower = 1f;

        public bool Active
        {
            set
            {
                draggingPull.gameObject.SetActive(value);
            }
        }

        public float GrowthPower
        {
            get { return plantGrowth.GrowthPower * localGrowthPower ; }
        }

        public void NotifyPlantGrowthEnd()
        {
            draggingPull.draggingHandle.button.enabled = true;
        }

        void Awake()
        {
            draggingPull.draggingHandle.button.enabled = false;
            // The static restart event is unsubscribed in OnDestroy, so a destroyed apple is not
            // called.
            CrossOver_RestartManager.onRestartLevel += OnRestartLevel;
        }

        void OnDestroy()
        {
            CrossOver_RestartManager.onRestartLevel -= OnRestartLevel;
        }

        void OnRestartLevel()
        {
            draggingPull.draggingHandle.button.enabled = false;
        }
    }
}
