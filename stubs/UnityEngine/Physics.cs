// Stand-in for Unity's physics: Physics (gravity), Rigidbody, Collider, BoxCollider, SphereCollider, Collision and
// RaycastHit. Not a physics engine: each fixed step moves the dynamic bodies under gravity and their forces, then
// finds the collider pairs that overlap by their world bounds (boxes around the colliders) and sends
// OnTriggerEnter/Stay(Collider) when either is a trigger, else OnCollisionEnter/Stay(Collision), to both objects, as
// Unity does (a trigger needs a body on one side, a collision a non-kinematic one). No contact response: bodies pass
// through each other. Collider.Raycast hits the collider's own box or sphere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// collider pairs found overlapping at the last step
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (!body.isKinematic)
				{
					Vector3 v = body.velocity + body.force / body.mass * dt;
					if (body.useGravity) v += gravity * dt;
					body.velocity = v;
					body.transform.position += v * dt;
				}
				body.force = Vector3.zero;
			}

			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled) colliders.Add(c);
			Vector3[] min = new Vector3[colliders.Count], max = new Vector3[colliders.Count];
			for (int i = 0; i < colliders.Count; i++) colliders[i].GetBounds(out min[i], out max[i]);

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, bool)> messages = new List<(Collider, Collider, bool)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger ? ra == null && rb == null : (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z) continue;
					now.Add((a, b));
					messages.Add((a, b, trigger));
				}
			}
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach (var (a, b, trigger) in messages)
			{
				string message = (trigger ? "OnTrigger" : "OnCollision") + (before.Contains((a, b)) || before.Contains((b, a)) ? "Stay" : "Enter");
				if (a && b) a.gameObject.SendMessage(message, trigger ? (object)b : new Collision(b), SendMessageOptions.DontRequireReceiver);
				if (a && b) b.gameObject.SendMessage(message, trigger ? (object)a : new Collision(a), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Rigidbody : Component
	{
		internal Vector3 force;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		// A continuous force (ForceMode.Force), applied at the next fixed step.
		public void AddForce(Vector3 force)
		{
			this.force += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The body on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		// World axis-aligned box around the collider.
		internal virtual void GetBounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			if (!Hit(ray, out t) || t > distance) return false;
			hitInfo.collider = this;
			hitInfo.distance = t;
			hitInfo.point = ray.GetPoint(t);
			return true;
		}

		internal virtual bool Hit(Ray ray, out float t)
		{
			t = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		// Slab test in the box's own space; the ray parameter is the same there as in the world.
		internal override bool Hit(Ray ray, out float t)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float near = 0f, far = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				float ok = k == 0 ? o.x : k == 1 ? o.y : o.z, dk = k == 0 ? d.x : k == 1 ? d.y : d.z;
				float lk = k == 0 ? lo.x : k == 1 ? lo.y : lo.z, hk = k == 0 ? hi.x : k == 1 ? hi.y : hi.z;
				if (Math.Abs(dk) < 1e-12f)
				{
					if (ok < lk || ok > hk) { t = 0f; return false; }
					continue;
				}
				float t1 = (lk - ok) / dk, t2 = (hk - ok) / dk;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		void World(out Vector3 c, out float r)
		{
			c = transform.TransformPoint(center);
			r = 0f;
			foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
				r = Math.Max(r, (transform.TransformPoint(center + axis * radius) - c).magnitude);
		}

		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c;
			float r;
			World(out c, out r);
			min = c - Vector3.one * r;
			max = c + Vector3.one * r;
		}

		internal override bool Hit(Ray ray, out float t)
		{
			Vector3 c;
			float r;
			World(out c, out r);
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			float disc = b * b - q;
			t = 0f;
			if (disc < 0f) return false;
			float s = (float)Math.Sqrt(disc);
			t = -b - s >= 0f ? -b - s : -b + s;
			return t >= 0f;
		}
	}

	// What one object is told about the other one of a collision.
	public class Collision
	{
		internal Collision(Collider other) { collider = other; }

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
