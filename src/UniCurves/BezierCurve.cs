/*
 * A curve through the BezierPoint children, in hierarchy order, in world space. Between two
 * points it is a cubic Bezier segment whose inner control points are the first point's right
 * tangent and the second point's left tangent (a missing tangent sits on its point). The
 * parameter t runs over [0,1] across all segments, each segment taking an equal share.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UniCurves
{
	[AddComponentMenu("UniCurves/BezierCurve")]
	public class BezierCurve : MonoBehaviour
	{
		// Vertices computed per segment by ComputeVertices.
		public int verticesPerSegment = 10;

		public Vector3 GetPoint(float t)
		{
			BezierControlPoint p0, p1;
			float u = GetSegment(t, out p0, out p1);
			if (p1 == null)
				return p0 == null ? transform.position : p0.position;

			Vector3 c1 = p0.position + p0.rightTangent;
			Vector3 c2 = p1.position + p1.leftTangent;
			float v = 1.0f - u;
			return v * v * v * p0.position + 3.0f * v * v * u * c1 + 3.0f * v * u * u * c2 + u * u * u * p1.position;
		}

		public Vector3 GetTangent(float t)
		{
			BezierControlPoint p0, p1;
			float u = GetSegment(t, out p0, out p1);
			if (p1 == null)
				return Vector3.zero;

			Vector3 c1 = p0.position + p0.rightTangent;
			Vector3 c2 = p1.position + p1.leftTangent;
			float v = 1.0f - u;
			Vector3 tangent = 3.0f * v * v * (c1 - p0.position) + 6.0f * v * u * (c2 - c1) + 3.0f * u * u * (p1.position - c2);
			// At an end whose tangent is missing the derivative vanishes; the chord gives the direction.
			if (tangent.sqrMagnitude < 1e-12f)
				tangent = p1.position - p0.position;
			return tangent;
		}

		public List<Vector3> ComputeVertices()
		{
			int segmentCount = Mathf.Max(GetControlPoints().Count - 1, 1);
			int vertexSteps = segmentCount * Mathf.Max(verticesPerSegment, 1);
			List<Vector3> vertices = new List<Vector3>(vertexSteps + 1);
			for (int i = 0; i <= vertexSteps; i++)
				vertices.Add(GetPoint((float)i / vertexSteps));
			return vertices;
		}

		// Length of the polyline through pointCount points evenly spread over t.
		public float GetCurveLengthApproximation(int pointCount)
		{
			float length = 0.0f;
			Vector3 previous = GetPoint(0.0f);
			for (int i = 1; i < pointCount; i++)
			{
				Vector3 point = GetPoint((float)i / (pointCount - 1));
				length += (point - previous).magnitude;
				previous = point;
			}
			return length;
		}

		private List<BezierControlPoint> GetControlPoints()
		{
			List<BezierControlPoint> controlPoints = new List<BezierControlPoint>();
			foreach (BezierPoint point in GetComponentsInChildren<BezierPoint>())
			{
				BezierControlPoint controlPoint = new BezierControlPoint();
				controlPoint.position = point.transform.position;
				if (point.leftTangent != null)
					controlPoint.leftTangent = point.leftTangent.transform.position - controlPoint.position;
				if (point.rightTangent != null)
					controlPoint.rightTangent = point.rightTangent.transform.position - controlPoint.position;
				controlPoints.Add(controlPoint);
			}
			return controlPoints;
		}

		// Finds the segment holding t and returns t within it; p1 is null when there is no segment.
		private float GetSegment(float t, out BezierControlPoint p0, out BezierControlPoint p1)
		{
			List<BezierControlPoint> controlPoints = GetControlPoints();
			p0 = controlPoints.Count > 0 ? controlPoints[0] : null;
			p1 = null;
			if (controlPoints.Count < 2)
				return 0.0f;

			int segmentCount = controlPoints.Count - 1;
			float scaled = Mathf.Clamp01(t) * segmentCount;
			int segment = Mathf.Min(Mathf.FloorToInt(scaled), segmentCount - 1);
			p0 = controlPoints[segment];
			p1 = controlPoints[segment + 1];
			return scaled - segment;
		}
	}
}
