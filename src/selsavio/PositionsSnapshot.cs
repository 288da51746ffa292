/*
 * The local positions and rotations of a set of transforms, copied when the snapshot is made.
 * Restore puts them back; for a snapshot of rigidbodies it also stops the bodies that still exist
 * (velocity and angular velocity back to zero). Transforms destroyed since are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace selsavio
{
	public class PositionsSnapshot
	{
		// [Types]
		class Pose
		{
			public Transform transform;
			public Rigidbody body;
			public Vector3 localPosition;
			public Quaternion localRotation;

			public Pose(Transform transform, Rigidbody body)
			{
				this.transform = transform;
				this.body = body;
				localPosition = transform.localPosition;
				localRotation = transform.localRotation;
			}
		}

		// [Members]
		List<Pose> poses = new List<Pose>();

		// [Methods]
		public PositionsSnapshot(List<Transform> transforms)
		{
			foreach (Transform transform in transforms)
			{
				if (transform != null)
					poses.Add(new Pose(transform, null));
			}
		}

		PositionsSnapshot()
		{
		}

		public static PositionsSnapshot CreateSnapshot(List<Rigidbody> bodies)
		{
			PositionsSnapshot snapshot = new PositionsSnapshot();
			foreach (Rigidbody body in bodies)
			{
				if (body != null)
					snapshot.poses.Add(new Pose(body.transform, body));
			}
			return snapshot;
		}

		public void Restore()
		{
			foreach (Pose pose in poses)
			{
				if (pose.transform == null)
					continue;
				pose.transform.localPosition = pose.localPosition;
				pose.transform.localRotation = pose.localRotation;
				if (pose.body != null)
				{
					pose.body.velocity = Vector3.zero;
					pose.body.angularVelocity = Vector3.zero;
				}
			}
		}
	}
}
