/*
 * Holds the cut percent and pushes it to the top and bottom cut parts. It also runs in edit mode,
 * so the serialized slider can preview the cut.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CutVisualController")]
    [ExecuteInEditMode]
    public class CutVisualController : MonoBehaviour
    {
        public CutVisualPart topCut;
        public CutVisualPart bottomCut;
        [Range(0f, 1f)]
        [SerializeField]
        private float percent;

        public float CutPercent
        {
            get { return percent; }
            set
            {
                // Setting the same value again skips the update.
                if (percent != value)
                {
                    percent = value;
                    UpdateCutVisual();
                }
            }
        }

        void Awake()
        {
            // In play mode the visual starts uncut, whatever value was serialized.
            if (Application.isPlaying)
            {
                percent = 0;
                UpdateCutVisual();
            }
        }

        private void UpdateCutVisual()
        {
            if (topCut != null) topCut.CutPercent = percent;
            if (bottomCut != null) bottomCut.CutPercent = percent;
        }
    }
}
