/*
 * Copies the device acceleration each frame while playing and draws it as a blue gizmo line from
 * this object, scaled by arrowSize.
 */
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/" + "gkAccelerometerDebug")]
	public class gkAccelerometerDebug : MonoBehaviour 
	{
		public Vector3 acceleration;
		public float arrowSize = 1;
		void Update () 
		{
			acceleration = Input.acceleration;
		}
		void OnDrawGizmos()
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, transform.position + acceleration * arrowSize);
		}
	}
}
