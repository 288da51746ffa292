/*
 * Rotates a hinged scale beam each physics step toward an angle chosen from the summed rigidbody
 * masses on its left and right linked sensors. It also exposes whether the two sides count as
 * balanced.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/WeighningMachineEquilibrium")]
	public class WeighningMachineEquilibrium : MonoBehaviour
	{
		public LinkedContactSensor linkedContactSensor_Left;
		public LinkedContactSensor linkedContactSensor_Right;

		public float smoothTime = 0.05f;

		HingeJoint2D joint;
		Rigidbody2D body;

		float currentVelocity;

		bool equilibrated;

		public bool Equilibrated { get { return equilibrated; } }
		

		void Awake()
		{
			body = GetComponent<Rigidbody2D>();
			joint = GetComponent<HingeJoint2D>();
		}

		void FixedUpdate()
		{
			var targetAngle = ComputeTargetAngle();
			// Only the velocity output of SmoothDampAngle is used; it is written to
			// angularVelocity so physics turns the beam, and currentVelocity carries over between
			// steps.
			Mathf.SmoothDampAngle(body.rotation, targetAngle, ref currentVelocity, smoothTime);
			body.angularVelocity = currentVelocity;
		}

		float ComputeTargetAngle()
		{
			var deltaWeightLeft = GetWeight(linkedContactSensor_Left);
			var deltaWeightRight = GetWeight(linkedContactSensor_Right);
			equilibrated = false;
			float targetAngle;
			if (deltaWeightLeft == deltaWeightRight)
			{
				// Equal weights count as balanced only when each side links exactly two sensors
				// and no sensor is on both sides; the beam is levelled either way.
				if (linkedContactSensor_Left.Contacts.Count == 2 && linkedContactSensor_Right.Contacts.Count == 2)
				{
					HashSet<ContactSensor> clone = new HashSet<ContactSensor>(linkedContactSensor_Left.Contacts);
					clone.IntersectWith(linkedContactSensor_Right.Contacts);
					var countBodies = clone.Count;
					if (countBodies <= 0)
					{
						equilibrated = true;
					}
				}
				targetAngle = 0;
			}
			else if (deltaWeightLeft > deltaWeightRight)
				targetAngle = -joint.limits.min;
			else
				targetAngle = -joint.limits.max;
			return targetAngle;
		}

		float GetWeight(LinkedContactSensor contactSensor)
		{
			float weight = 0;
			foreach (var contact in contactSensor.Contacts)
			{
				var contactBody = contact.GetComponent<Rigidbody2D>();
				if (contactBody != null)
					weight += contactBody.mass;
			}
			return weight;
		}
	}

}
