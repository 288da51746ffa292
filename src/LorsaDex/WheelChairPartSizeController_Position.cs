/*
 * Applies the size value as the local x position of each listed transform, keeping y and z, so the
 * part slides instead of growing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/WheelChairPartSizeController_Position")]
    public class WheelChairPartSizeController_Position : WheelChairPartSizeControllerBase
    {
        public List<Transform> transformsToMove = new List<Transform>();

        protected override void SetValue(float value)
        {
            foreach (Transform trans in transformsToMove)
            {
                Vector3 position = trans.localPosition;
                position.x = value;
                trans.localPosition = position;
            }
        }
    }
}
