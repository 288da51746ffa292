// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Bodies keep velocity and mass; forces change velocity; each fixed step moves dynamic bodies. Contacts are not solved.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody2D : Component
	{
		static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
		const float RadToDeg = 57.29578f;

		Vector2 force;
		float torque;

		public Vector2 velocity { get; set; }

		// Degrees per second.
		public float angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public float mass { get; set; } = 1f;

		public float gravityScale { get; set; } = 1f;

		// Linear drag: slows the body each step.
		public float drag { get; set; }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set
			{
				Vector3 e = transform.eulerAngles;
				e.z = value;
				transform.eulerAngles = e;
			}
		}

		// Bodies never sleep here; a body put to sleep stops moving.
		public void Sleep()
		{
			velocity = Vector2.zero;
			angularVelocity = 0f;
		}

		public void WakeUp() { }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode2D.Impulse)
				velocity += force / mass;
			else
				this.force += force;
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic)
				return;
			AddForce(force, mode);
			// The lever arm is measured from the transform's position here, while Unity measures
			// it from the body's centre of mass, so the torque differs when the colliders are
			// off-centre.
			Vector2 r = position - this.position;
			float t = r.x * force.y - r.y * force.x;
			if (mode == ForceMode2D.Force)
				torque += t;
			else if (Inertia() > 0f)
				angularVelocity += t / Inertia() * RadToDeg;
		}

		// Inertia of the body's colliders taken as one box (their bounds); no collider, no rotation from forces.
		float Inertia()
		{
			Collider2D[] colliders = GetComponents<Collider2D>();
			if (colliders.Length == 0)
				return 0f;
			Bounds b = colliders[0].bounds;
			foreach (Collider2D c in colliders)
				b.Encapsulate(c.bounds);
			return mass * (b.size.x * b.size.x + b.size.y * b.size.y) / 12f;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D b in FindObjectsOfType<Rigidbody2D>())
				foreach (RelativeJoint2D j in b.GetComponents<RelativeJoint2D>())
					j.Pull(dt);
			foreach (Rigidbody2D b in FindObjectsOfType<Rigidbody2D>())
			{
				if (b == null)
					continue;
				Vector2 force = b.force;
				float torque = b.torque;
				b.force = Vector2.zero;
				b.torque = 0f;
				if (b.isKinematic || !b.gameObject.activeInHierarchy)
					continue;
				b.velocity += (force / b.mass + Physics2D.gravity * b.gravityScale) * dt;
				b.velocity *= 1f / (1f + dt * b.drag);
				// Only linear drag is applied in this stub, while Unity's Rigidbody2D also slows
				// spin by its angularDrag, 0.05 by default.
				if (torque != 0f && b.Inertia() > 0f)
					b.angularVelocity += torque / b.Inertia() * RadToDeg * dt;
				Transform t = b.transform;
				t.position += (Vector3)(b.velocity * dt);
				if (b.angularVelocity != 0f)
					t.rotation = Quaternion.AngleAxis(b.angularVelocity * dt, Vector3.forward) * t.rotation;
			}
		}
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }

		public Vector2 connectedAnchor { get; set; }
	}

	public class SpringJoint2D : AnchoredJoint2D
	{
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public JointAngleLimits2D limits { get; set; }
	}

	public class RelativeJoint2D : Joint2D
	{
		public Vector2 linearOffset { get; set; }

		// Moves the connected body towards linearOffset (in this body's space) from this body: a part of the gap each
		// step (0.3, Unity's default correction scale).
		internal void Pull(float dt)
		{
			if (!isActiveAndEnabled || connectedBody == null || connectedBody.isKinematic)
				return;
			Vector2 target = transform.position + transform.rotation * (Vector3)linearOffset;
			connectedBody.velocity = (target - connectedBody.position) * 0.3f / dt;
		}
	}

	public struct JointAngleLimits2D
	{
		public float min { get; set; }

		public float max { get; set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public class Rigidbody : Component
	{
		Vector3 acceleration;

		public Vector3 velocity { get; set; }

		// Radians per second.
		public Vector3 angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public float mass { get; set; } = 1f;

		public bool useGravity { get; set; } = true;

		// Bodies never sleep here.
		public void WakeUp() { }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			switch (mode)
			{
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		// Falls off linearly from the explosion point to the radius; the push comes from upwardsModifier below that point.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 p = transform.position;
			float d = (p - explosionPosition).magnitude;
			if (explosionRadius > 0f && d > explosionRadius)
				return;
			Vector3 direction = (p - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(direction * (explosionForce * (explosionRadius > 0f ? 1f - d / explosionRadius : 1f)), mode);
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody b in FindObjectsOfType<Rigidbody>())
			{
				if (b == null)
					continue;
				Vector3 acceleration = b.acceleration;
				b.acceleration = Vector3.zero;
				if (b.isKinematic || !b.gameObject.activeInHierarchy)
					continue;
				b.velocity += (acceleration + (b.useGravity ? Physics.gravity : Vector3.zero)) * dt;
				Transform t = b.transform;
				t.position += b.velocity * dt;
				// Angular velocity is never damped in this stub, while Unity's Rigidbody slows it
				// by its angularDrag, 0.05 by default.
				float w = b.angularVelocity.magnitude;
				if (w > 0f)
					t.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, b.angularVelocity / w) * t.rotation;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}
}
