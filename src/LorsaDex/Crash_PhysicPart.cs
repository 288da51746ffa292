/*
 * Turns an animated part into a free rigidbody when the crash animation ends. The part gets the
 * average linear and angular velocity measured between the begin and end calls. Parts without a
 * Rigidbody are skipped.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Crash_PhysicPart")]
	public class Crash_PhysicPart : MonoBehaviour
	{
		Rigidbody body;
		Vector2 positionBegin;
		float angleBegin;
		float timeBegin;
		Vector2 positionEnd;
		float angleEnd;
		float timeEnd;
		bool crashed;

		public void OnEndCrashAnimation(float inheritVelocity, float inheritAngularVelocity)
		{
			if (GetComponent<Rigidbody>() == null)
				return;
			positionEnd = transform.position;
			angleEnd = transform.eulerAngles.z;
			timeEnd = Time.time;
			var time = timeEnd - timeBegin;
			if (time <= 0)
				return;
			// The velocity is averaged over the animation: moving 2 units in 0.5 s gives 4 units/s
			// before scaling. A time of zero or less returns earlier, so there is no division by
			// zero.
			var velocity = (positionEnd - positionBegin) / time;
			var angularVelocity = -Angle2DUtility.DistanceBetweenAngleSigned(angleBegin, angleEnd) / time * inheritAngularVelocity;
			body.isKinematic = false;
			body.velocity = velocity * inheritVelocity;
			// The angular velocity is computed in degrees per second and converted to radians for
			// the 3D rigidbody, about the z axis.
			body.angularVelocity = -Vector3.forward * angularVelocity * Mathf.Deg2Rad;
			crashed = true;
		}

		public void OnBeginCrashAnimation()
		{
			if (GetComponent<Rigidbody>() == null)
				return;
			positionBegin = transform.position;
			angleBegin = transform.eulerAngles.z;
			timeBegin = Time.time;
		}

		void Awake()
		{
			body = GetComponent<Rigidbody>();
		}

		void Update ()
		{
			if (crashed)
			{
			}
		}
	}
}
