/*
 * Relays crash-animation begin and end events to every Crash_PhysicPart found under this object at
 * Awake. On end it starts the physical group, reparents each part under crashedPartRoot while
 * keeping its world pose, and passes on the velocity scales.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Crash_PhysicGroup")]
	public class Crash_PhysicGroup : MonoBehaviour
	{
		public Transform crashedPartRoot;
		public AnimationTracker.PhysicalGroup physicalGroup;
		public float inheritVelocityScale = 0.25f;
		public float inheritAngularScale = 0.25f;

		Crash_PhysicPart[] parts;

		public void OnBeginCrashAnimation()
		{
			foreach (var part in parts)
			{
				part.OnBeginCrashAnimation();
			}
		}

		public void OnEndCrashAnimation()
		{
			physicalGroup.play = true;
			foreach (var part in parts)
			{
				part.transform.SetParent(crashedPartRoot, true);
				part.OnEndCrashAnimation(inheritVelocityScale, inheritAngularScale);
			}
		}

		void Awake()
		{
			parts = GetComponentsInChildren<Crash_PhysicPart>();
		}
	}
}
