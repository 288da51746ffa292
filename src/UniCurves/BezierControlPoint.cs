/*
 * Serializable data for one curve point: its position plus left and right tangent vectors.
 */
using System;
using UnityEngine;

namespace UniCurves
{
    [Serializable]
    public class BezierControlPoint
    {
        public Vector3 position;
        public Vector3 leftTangent, rightTangent;

    }
}
