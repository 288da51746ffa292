/*
 * Applies the size value as a uniform local scale to one transform, replacing its previous scale.
 */
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/WheelChairPartSizeController_Scale")]
    public class WheelChairPartSizeController_Scale : WheelChairPartSizeControllerBase
    {
        public Transform transformToScale;

        protected override void SetValue(float value)
        {
            transformToScale.localScale = Vector3.one * value;
        }
    }
}
