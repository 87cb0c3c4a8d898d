// Stand-in for the Unity engine's physics (PhysX in UnityEngine.dll), kept plain: box and sphere colliders, raycasts, rigidbodies that move by their velocity,
// and enter messages when a moving body starts to overlap a collider. No gravity, joints or bouncing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal bool Live { get { return enabled && !destroyed && gameObject.active && !gameObject.isAsset; } }
		internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
		/// <summary>World-space box around the collider, for overlap tests.</summary>
		internal virtual Bounds WorldBounds { get { return new Bounds(transform.TransformPoint(center), new Vector3()); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override bool Raycast(Ray ray, out float distance)
		{
			// into the box's own space, where it is an axis-aligned box of size `size` around `center`
			var o = transform.InverseTransformPoint(ray.origin) - center;
			var d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = o[i], di = d[i], h = size[i] * 0.5f;
				if (Math.Abs(di) < 1e-9f) { if (oi < -h || oi > h) { distance = 0; return false; } continue; }
				float t1 = (-h - oi) / di, t2 = (h - oi) / di;
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = Math.Max(near, 0);
			return near <= far && far >= 0;
		}
		internal override Bounds WorldBounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), new Vector3());
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f));
				return b;
			}
		}
	}

	public sealed class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override bool Raycast(Ray ray, out float distance)
		{
			var c = transform.TransformPoint(center);
			float r = WorldRadius, b = Vector3.Dot(ray.origin - c, ray.direction), q = (ray.origin - c).sqrMagnitude - r * r, disc = b * b - q;
			distance = 0;
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0) t = -b + Mathf.Sqrt(disc);
			if (t < 0) return false;
			distance = q <= 0 ? 0 : t;
			return true;
		}
		internal override Bounds WorldBounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2); } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public float mass = 1, maxAngularVelocity = 7;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Velocity changes at once in this stub, while Unity applies added forces during the
			// next physics step.
			if (mode == ForceMode.Impulse) velocity = velocity + force * (1 / mass);
			else if (mode == ForceMode.VelocityChange) velocity = velocity + force;
			else if (mode == ForceMode.Acceleration) velocity = velocity + force * Time.fixedDeltaTime;
			else velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}
		/// <summary>
		/// Empty here, since bodies in this stub never sleep; in Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}
	public class Joint : Component { }
	public sealed class HingeJoint : Joint
	{
		/// <summary>
		/// Only stored here and never drives anything, unlike Unity, where a hinge spring pulls the
		/// joint toward targetPosition.
		/// </summary>
		public JointSpring spring;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.rigidbody : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static int solverIterationCount = 6;
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (var go in Engine.SceneObjects())
				if (go.active) foreach (var c in go.components) if (c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// A ray starting inside a box or sphere counts as a hit at distance 0 here, while
				// Unity does not detect colliders that the ray starts inside.
				if (c.Raycast(ray, out float d) && d <= best)
				{
					best = d; found = true;
					var point = ray.GetPoint(d);
					hitInfo = new RaycastHit { collider = c, distance = d, point = point, normal = HitNormal(c, point, ray) };
				}
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		static Vector3 HitNormal(Collider c, Vector3 point, Ray ray)
		{
			if (c is SphereCollider) return (point - c.transform.TransformPoint(c.center)).normalized;
			if (c is BoxCollider box)
			{
				var l = c.transform.InverseTransformPoint(point) - box.center;
				int axis = 0; float most = -1;
				for (int i = 0; i < 3; i++) { float f = box.size[i] == 0 ? 1 : Math.Abs(l[i]) / (box.size[i] * 0.5f); if (f > most) { most = f; axis = i; } }
				var n = new Vector3(); n[axis] = l[axis] < 0 ? -1 : 1;
				return c.transform.TransformDirection(n).normalized;
			}
			return -ray.direction;
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider sa && b is SphereCollider sb)
			{
				float r = sa.WorldRadius + sb.WorldRadius;
				return (a.transform.TransformPoint(a.center) - b.transform.TransformPoint(b.center)).sqrMagnitude < r * r;
			}
			if (a is BoxCollider && b is SphereCollider) { var t = a; a = b; b = t; }
			if (a is SphereCollider s && b is BoxCollider bx)
			{
				var l = b.transform.InverseTransformPoint(a.transform.TransformPoint(a.center)) - bx.center;
				var clamped = new Vector3(Mathf.Clamp(l.x, -bx.size.x / 2, bx.size.x / 2), Mathf.Clamp(l.y, -bx.size.y / 2, bx.size.y / 2), Mathf.Clamp(l.z, -bx.size.z / 2, bx.size.z / 2));
				float r = s.WorldRadius;
				return (b.transform.TransformPoint(clamped + bx.center) - a.transform.TransformPoint(a.center)).sqrMagnitude < r * r;
			}
			// Box pairs are tested by their world-space axis-aligned bounds, so rotated boxes can
			// overlap here where Unity would report no contact.
			Bounds ba = a.WorldBounds, bb = b.WorldBounds;
			return ba.min.x < bb.max.x && ba.max.x > bb.min.x && ba.min.y < bb.max.y && ba.max.y > bb.min.y && ba.min.z < bb.max.z && ba.max.z > bb.min.z;
		}

		/// <summary>One fixed step: bodies move by their velocity; a body whose collider starts to overlap another sends the enter messages to both.</summary>
		internal static void Step(float dt)
		{
			var colliders = Colliders();
			var moving = new List<Rigidbody>();
			// Kinematic bodies never move or raise enter messages here, while in Unity a kinematic
			// body that moves still sets off triggers.
			foreach (var c in colliders) { var rb = c.rigidbody; if (rb != null && !rb.isKinematic && !moving.Contains(rb)) moving.Add(rb); }
			// Bodies move straight through solid colliders here, whereas Unity stops them.
			foreach (var rb in moving) rb.transform.position = rb.transform.position + rb.velocity * dt;
			var now = new HashSet<(Collider, Collider)>();
			foreach (var rb in moving)
				foreach (var a in rb.gameObject.components.ToArray())
					foreach (var b in colliders)
					{
						if (!(a is Collider ca) || ca == b || !ca.Live || !b.Live || b.rigidbody == rb || !Overlap(ca, b)) continue;
						var pair = ca.GetHashCode() < b.GetHashCode() ? (ca, b) : (b, ca);
						if (!now.Add(pair) || touching.Contains(pair)) continue;
						Enter(ca, b, rb);
					}
			touching.Clear();
			touching.UnionWith(now);
		}
		static void Enter(Collider a, Collider b, Rigidbody body)
		{
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (b.Live) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			var other = b.rigidbody;
			var relative = body.velocity - (other != null ? other.velocity : new Vector3());
			var normal = (a.transform.TransformPoint(a.center) - b.WorldBounds.center).normalized;
			// The contact point is the other collider's bounds center here, not the surface
			// contact that Unity reports.
			var point = b.WorldBounds.center;
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, rigidbody = body, relativeVelocity = relative, contacts = new[] { new ContactPoint { point = point, normal = -normal } } }, SendMessageOptions.DontRequireReceiver);
			if (a.Live) a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, rigidbody = other, relativeVelocity = relative, contacts = new[] { new ContactPoint { point = point, normal = normal } } }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
