/*
 * Screen to world conversion for touches, through the main camera.
 */
using UnityEngine;

namespace selsavio
{
	public static class gkTouchUtility
	{
		// The world point under the screen position, on the plane facing the camera at the reference's depth.
		public static Vector3 ScreenToWorldPosition(Vector2 screenPosition, Transform reference)
		{
			Camera camera = Camera.main;
			Vector3 screenPoint = screenPosition;
			screenPoint.z = camera.WorldToScreenPoint(reference.position).z;
			return camera.ScreenToWorldPoint(screenPoint);
		}
	}
}
