// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// 2D colliders as world-space shapes (polylines widened by a radius), and the queries that test them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		// The shape in local space (before offset), whether it is a closed outline, and its world widening radius.
		internal virtual Vector2[] LocalPoints() { return new Vector2[0]; }

		internal virtual bool Closed { get { return true; } }

		internal virtual float Radius { get { return 0f; } }

		internal Vector2[] WorldPoints()
		{
			Vector2[] local = LocalPoints();
			Vector2[] world = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++)
				world[i] = transform.TransformPoint(local[i] + offset);
			return world;
		}

		public Bounds bounds
		{
			get
			{
				Vector2[] w = WorldPoints();
				float z = transform.position.z;
				if (w.Length == 0)
					return new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
				float r = Radius, minX = w[0].x, maxX = w[0].x, minY = w[0].y, maxY = w[0].y;
				foreach (Vector2 p in w)
				{
					minX = Mathf.Min(minX, p.x);
					maxX = Mathf.Max(maxX, p.x);
					minY = Mathf.Min(minY, p.y);
					maxY = Mathf.Max(maxY, p.y);
				}
				return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, z), new Vector3(maxX - minX + 2f * r, maxY - minY + 2f * r, 0f));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return isActiveAndEnabled && Contains(point, 0f);
		}

		// Shapes overlap (contacts are not solved here, so touching means overlapping or meeting).
		public bool IsTouching(Collider2D collider)
		{
			// This stub tests the shapes as they are at the moment of the call, while Unity
			// answers from the contacts found during the last physics step, so a collider moved
			// since that step can give a different answer.
			if (collider == null || !isActiveAndEnabled || !collider.isActiveAndEnabled)
				return false;
			Vector2[] a = WorldPoints(), b = collider.WorldPoints();
			if (a.Length == 0 || b.Length == 0)
				return false;
			if (Inside(a, Closed, b[0]) || Inside(b, collider.Closed, a[0]))
				return true;
			float r = Radius + collider.Radius;
			for (int i = 0; i < SegmentCount(a, Closed); i++)
				for (int j = 0; j < SegmentCount(b, collider.Closed); j++)
					if (SegmentDistance(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length]) <= r)
						return true;
			return false;
		}

		internal bool Contains(Vector2 p, float widen)
		{
			Vector2[] w = WorldPoints();
			return Inside(w, Closed, p) || Distance(w, p) <= Radius + widen;
		}

		// Distance along the unit direction d at which a circle of radius castRadius sent from o first meets the shape.
		internal bool Cast(Vector2 o, Vector2 d, float castRadius, out float t)
		{
			Vector2[] w = WorldPoints();
			float r = Radius + castRadius;
			t = float.PositiveInfinity;
			if (w.Length == 0)
				return false;
			if (Inside(w, Closed, o) || Distance(w, o) <= r)
			{
				t = 0f;
				return true;
			}
			for (int i = 0; i < SegmentCount(w, Closed); i++)
			{
				Vector2 a = w[i], b = w[(i + 1) % w.Length], e = b - a;
				if (r > 0f)
					t = Mathf.Min(t, Mathf.Min(RayCircle(o, d, a, r), RayCircle(o, d, b, r)));
				float len = e.magnitude;
				if (len > 0f)
				{
					Vector2 n = new Vector2(-e.y, e.x) * (r / len);
					t = Mathf.Min(t, Mathf.Min(RaySegment(o, d, a + n, b + n), RaySegment(o, d, a - n, b - n)));
				}
			}
			return !float.IsPositiveInfinity(t);
		}

		internal Vector2 ClosestPoint(Vector2 p)
		{
			Vector2[] w = WorldPoints();
			if (w.Length == 0 || Inside(w, Closed, p))
				return p;
			Vector2 best = w[0];
			for (int i = 0; i < SegmentCount(w, Closed); i++)
			{
				Vector2 q = ClosestOnSegment(p, w[i], w[(i + 1) % w.Length]);
				if ((q - p).sqrMagnitude < (best - p).sqrMagnitude)
					best = q;
			}
			float dist = (p - best).magnitude;
			return dist > Radius ? best + (p - best) * (Radius / dist) : p;
		}

		static int SegmentCount(Vector2[] w, bool closed)
		{
			return w.Length <= 1 ? w.Length : closed ? w.Length : w.Length - 1;
		}

		static bool Inside(Vector2[] w, bool closed, Vector2 p)
		{
			if (!closed || w.Length < 3)
				return false;
			bool inside = false;
			for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
				if ((w[i].y > p.y) != (w[j].y > p.y) && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
					inside = !inside;
			return inside;
		}

		float Distance(Vector2[] w, Vector2 p)
		{
			float best = float.PositiveInfinity;
			for (int i = 0; i < SegmentCount(w, Closed); i++)
				best = Mathf.Min(best, (ClosestOnSegment(p, w[i], w[(i + 1) % w.Length]) - p).magnitude);
			return best;
		}

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

		static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a;
			float l = Dot(e, e);
			return l > 0f ? a + e * Mathf.Clamp01(Dot(p - a, e) / l) : a;
		}

		static float SegmentDistance(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1)
		{
			if (Cross(a1 - a0, b0 - a0) * Cross(a1 - a0, b1 - a0) < 0f && Cross(b1 - b0, a0 - b0) * Cross(b1 - b0, a1 - b0) < 0f)
				return 0f;
			return Mathf.Min(Mathf.Min((ClosestOnSegment(a0, b0, b1) - a0).magnitude, (ClosestOnSegment(a1, b0, b1) - a1).magnitude),
				Mathf.Min((ClosestOnSegment(b0, a0, a1) - b0).magnitude, (ClosestOnSegment(b1, a0, a1) - b1).magnitude));
		}

		static float RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a, ao = a - o;
			float den = Cross(d, e);
			if (den == 0f)
				return float.PositiveInfinity;
			float t = Cross(ao, e) / den, u = Cross(ao, d) / den;
			return t >= 0f && u >= 0f && u <= 1f ? t : float.PositiveInfinity;
		}

		static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
		{
			Vector2 m = o - c;
			float b = Dot(m, d), cc = Dot(m, m) - r * r;
			if (cc > 0f && b > 0f)
				return float.PositiveInfinity;
			float disc = b * b - cc;
			return disc < 0f ? float.PositiveInfinity : Mathf.Max(0f, -b - Mathf.Sqrt(disc));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2[] LocalPoints()
		{
			float x = size.x / 2f, y = size.y / 2f;
			return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Vector2[] LocalPoints() { return new[] { Vector2.zero }; }

		internal override float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		Vector2[] path = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		public Vector2[] points { get { return (Vector2[])path.Clone(); } set { path = (Vector2[])value.Clone(); } }

		internal override Vector2[] LocalPoints() { return path; }
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] path = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points { get { return (Vector2[])path.Clone(); } set { path = (Vector2[])value.Clone(); } }

		internal override Vector2[] LocalPoints() { return path; }

		internal override bool Closed { get { return false; } }
	}

	public class Collision2D
	{
		public Collision2D() { }

		internal Collision2D(Collider2D collider) { this.collider = collider; }

		public Collider2D collider { get; private set; }
	}

	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
		{
			this.collider = collider;
			this.point = point;
			this.distance = distance;
		}

		public Collider2D collider { get; private set; }

		public Vector2 point { get; private set; }

		public float distance { get; private set; }

		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] hits = Cast(origin, direction, 0f, distance, layerMask);
			return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, radius, distance, layerMask);
		}

		// A 2D collider lies in the plane z = its transform's z: the ray hits it where it crosses that plane inside the shape.
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Live(layerMask))
			{
				if (ray.direction.z == 0f)
					continue;
				float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
				if (t < 0f || t > distance)
					continue;
				Vector3 p = ray.GetPoint(t);
				if (c.Contains(p, 0f))
					hits.Add(new RaycastHit2D(c, p, t));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float radius, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Live(layerMask))
			{
				float t;
				if (c.Cast(origin, d, radius, out t) && t <= distance)
					hits.Add(new RaycastHit2D(c, radius > 0f ? c.ClosestPoint(origin + d * t) : origin + d * t, t));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static List<Collider2D> Live(int layerMask)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
		}
	}
}
