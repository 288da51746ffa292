/*
 * Each Update, also in edit mode, sets the local z rotation of each listed transform to
 * closeRotationMin plus closePercent of the way to closeRotationsMax. The x and y angles are kept.
 * Example: 10 and 40 at a closePercent of 0.5 give 25 degrees.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/PliersCloseController")]
    public class PliersCloseController : MonoBehaviour 
    {
        [Range(0, 1)]
        public float closePercent;

        public float closeRotationMin;
        public float closeRotationsMax;
        public List<Transform> closeRotationTransforms = new List<Transform>();

        void Update()
        {
            float targetRotation = closeRotationMin + closePercent * (closeRotationsMax - closeRotationMin);
            foreach (Transform trans in closeRotationTransforms)
            {
                Vector3 euler = trans.localEulerAngles;
                euler.z = targetRotation;
                trans.localEulerAngles = euler;
            }
        }
    }
}
