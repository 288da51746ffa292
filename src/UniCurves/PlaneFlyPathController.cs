/*
 * Places this object on the Bezier curve at positionPercent every Update, in edit mode too, and
 * turns it about z to follow the curve tangent.
 */
using UnityEngine;
using selsavio;

namespace UniCurves
{
	[AddComponentMenu("UniCurves/PlaneFlyPathController")]
	[ExecuteInEditMode]
	public class PlaneFlyPathController : MonoBehaviour
	{
		// must not be a property because need to be serialized
		public BezierCurve bezierCurve;
		[Range(0, 1)]
		public float positionPercent = 1;

		void Update ()
		{
			UpdatePosition();
		}

		void UpdatePosition()
		{
			if (bezierCurve == null)
				return;
			transform.position = bezierCurve.GetPoint(positionPercent);

			Vector3 tangent = bezierCurve.GetTangent(positionPercent);
			// Subtracting 90 turns the tangent's angle a quarter turn clockwise before it is
			// applied about z.
			float angle = Angle2DUtility.Angle(tangent) - 90;

			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}
}
