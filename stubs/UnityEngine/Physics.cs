// Stand-in for the Unity engine's physics: box and sphere colliders with world bounds from their
// transforms, Physics.Raycast against the enabled ones, and OnTriggerEnter / OnCollisionEnter sent
// once when a collider with a Rigidbody starts to overlap another. A Rigidbody only drifts by its
// velocity (and gravity when it uses it); there are no other dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal Vector3 HalfExtents
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}
		internal Vector3[] Axes
		{
			get { Quaternion r = transform.rotation; return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward }; }
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			distance = 0;
			Vector3 o = ray.origin - WorldCenter, h = HalfExtents;
			Vector3[] axes = Axes;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], o), f = Vector3.Dot(axes[i], ray.direction);
				if (Math.Abs(f) < 1e-9f)
				{
					if (Math.Abs(e) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - e) / f, t2 = (h[i] - e) / f;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			if (tMax < 0) return false;
			// A ray that starts inside the box hits at distance 0. Unity's Physics.Raycast does
			// not report colliders that contain the ray's origin.
			distance = Math.Max(tMin, 0);
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		float m_radius = 0.5f;
		public float radius { get { return m_radius; } set { m_radius = value; } }

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return m_radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			distance = 0;
			Vector3 o = ray.origin - WorldCenter;
			float r = WorldRadius, b = Vector3.Dot(o, ray.direction), c = Vector3.Dot(o, o) - r * r;
			float disc = b * b - c;
			if (disc < 0) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0) t = -b + (float)Math.Sqrt(disc);
			if (t < 0) return false;
			distance = t;
			return true;
		}
	}

	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1 }

	public sealed class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal float m_distance;
		internal Vector3 m_point;
		public Collider collider { get { return m_collider; } }
		/// <summary>
		/// This gives the collider's own Transform. Unity's RaycastHit.transform gives the
		/// Transform of the attached Rigidbody when there is one.
		/// </summary>
		public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
		public float distance { get { return m_distance; } }
		public Vector3 point { get { return m_point; } }
	}

	public class Collision
	{
		internal Collider m_collider;
		public Collider collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider.gameObject; } }
		public Transform transform { get { return m_collider.transform; } }
	}

	public static class Physics
	{
		const int IgnoreRaycastLayer = 2;
		static Vector3 s_gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> s_contacts = new HashSet<long>();

		public static Vector3 gravity { get { return s_gravity; } set { s_gravity = value; } }

		internal static void Reset()
		{
			s_gravity = new Vector3(0, -9.81f, 0);
			s_contacts = new HashSet<long>();
		}

		static List<Collider> ActiveColliders(List<GameObject> objects)
		{
			var list = new List<Collider>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (c is Collider && ((Collider)c).enabled && !c.m_destroyed) list.Add((Collider)c);
			}
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in ActiveColliders(Engine.LiveObjects()))
			{
				if (c.gameObject.layer == IgnoreRaycastLayer) continue; // as Unity's default layer mask
				float d;
				if (c.Raycast(ray, out d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { m_collider = c, m_distance = d, m_point = ray.origin + ray.direction * d };
				}
			}
			return hitInfo.m_collider != null;
		}

		internal static void Step(List<GameObject> objects)
		{
			// Bodies move once per call by the frame's scaled deltaTime. Unity moves them in fixed
			// steps of Time.fixedDeltaTime instead.
			float dt = Time.deltaTime;
			foreach (GameObject go in objects)
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				// A body is held still only when all three position axes are frozen, so
				// FreezePositionY alone still lets it move. Unity locks each frozen axis on its
				// own.
				if (rb == null || rb.isKinematic || !go.activeInHierarchy || (rb.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) continue;
				if (rb.useGravity) rb.velocity = rb.velocity + s_gravity * dt;
				// Positions change by velocity alone. Overlapping solid colliders are never pushed
				// apart, unlike in Unity, which resolves the contact.
				if (rb.velocity.sqrMagnitude > 0) go.transform.position = go.transform.position + rb.velocity * dt;
			}

			List<Collider> colliders = ActiveColliders(objects);
			var now = new HashSet<long>();
			var enter = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Rigidbody ra = colliders[i].attachedRigidbody;
				if (ra == null) continue;
				for (int j = 0; j < colliders.Count; j++)
				{
					if (i == j) continue;
					Rigidbody rb = colliders[j].attachedRigidbody;
					if (ra == rb) continue;
					if (rb != null && j < i) continue; // a pair of two bodies is looked at once
					Collider a = colliders[i], b = colliders[j];
					long key = Math.Min(a.m_id, b.m_id) * 1000000007L + Math.Max(a.m_id, b.m_id);
					if (!Overlap(a, b)) continue;
					now.Add(key);
					if (!s_contacts.Contains(key)) enter.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			s_contacts = now;
			foreach (var pair in enter)
			{
				Collider a = pair.Key, b = pair.Value;
				if (a.m_destroyed || b.m_destroyed) continue;
				// Any pair with a body gets OnCollisionEnter, kinematic bodies included, and no
				// Stay or Exit message is ever sent. Unity sends no collision messages for a
				// kinematic body touching a static or kinematic collider, and it also sends Stay
				// and Exit messages.
				if (a.isTrigger || b.isTrigger)
				{
					Notify(a, "OnTriggerEnter", b);
					Notify(b, "OnTriggerEnter", a);
				}
				else
				{
					Notify(a, "OnCollisionEnter", new Collision { m_collider = b });
					Notify(b, "OnCollisionEnter", new Collision { m_collider = a });
				}
			}
		}

		// Sent to the collider's object, and to its body's object where that is another one.
		static void Notify(Collider c, string message, object arg)
		{
			var targets = new List<GameObject> { c.gameObject };
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
			foreach (GameObject go in targets)
				foreach (Component comp in go.m_components.ToArray())
				{
					MonoBehaviour mb = comp as MonoBehaviour;
					if (mb == null || !mb.enabled || mb.m_destroyed) continue;
					System.Reflection.MethodInfo m = mb.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					if (m == null) continue;
					try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
					catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
				}
		}

		static bool Overlap(Collider a, Collider b)
		{
			BoxCollider ba = a as BoxCollider, bb = b as BoxCollider;
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
			if (sa != null && bb != null) return SphereBox(sa, bb);
			if (sb != null && ba != null) return SphereBox(sb, ba);
			if (ba != null && bb != null) return BoxBox(ba, bb);
			return false;
		}

		static bool SphereBox(SphereCollider s, BoxCollider b)
		{
			Vector3 d = s.WorldCenter - b.WorldCenter, h = b.HalfExtents, closest = Vector3.zero;
			Vector3[] axes = b.Axes;
			for (int i = 0; i < 3; i++)
			{
				float p = Mathf.Clamp(Vector3.Dot(d, axes[i]), -h[i], h[i]);
				closest = closest + axes[i] * p;
			}
			return (d - closest).magnitude <= s.WorldRadius;
		}

		// Separating-axis test of two oriented boxes.
		static bool BoxBox(BoxCollider a, BoxCollider b)
		{
			Vector3[] A = a.Axes, B = b.Axes;
			Vector3 ha = a.HalfExtents, hb = b.HalfExtents, d = b.WorldCenter - a.WorldCenter;
			var axes = new List<Vector3>(A);
			axes.AddRange(B);
			foreach (Vector3 x in A) foreach (Vector3 y in B) axes.Add(Vector3.Cross(x, y));
			foreach (Vector3 axis in axes)
			{
				if (axis.sqrMagnitude < 1e-8f) continue;
				Vector3 n = Vector3.Normalize(axis);
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++)
				{
					ra += ha[i] * Math.Abs(Vector3.Dot(A[i], n));
					rb += hb[i] * Math.Abs(Vector3.Dot(B[i], n));
				}
				if (Math.Abs(Vector3.Dot(d, n)) > ra + rb) return false;
			}
			return true;
		}
	}
}
