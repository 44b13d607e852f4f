// Stand-in for UnityEngine (engine stand-in): 2D colliders with simple geometry, Rigidbody2D falling under gravity, Physics2D queries and trigger-enter messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		// The ray's parameter t (in units of dir) where it first meets the shape; 0 when it starts inside.
		internal abstract bool RayHit(Vector2 origin, Vector2 dir, out float t);

		internal abstract bool OverlapsCircle(Vector2 center, float radius);

		internal bool IsLive
		{
			get { return this != null && enabled && gameObject.activeInHierarchy; }
		}

		internal bool Overlaps(Collider2D other)
		{
			CircleCollider2D circle = other as CircleCollider2D;
			if (circle != null) return OverlapsCircle(circle.WorldCenter, circle.WorldRadius);
			circle = this as CircleCollider2D;
			if (circle != null) return other.OverlapsCircle(circle.WorldCenter, circle.WorldRadius);
			BoxCollider2D a = this as BoxCollider2D, b = other as BoxCollider2D;
			if (a == null || b == null) return false;
			Vector2[] ca = a.WorldCorners(), cb = b.WorldCorners();
			return !Separated(ca, cb) && !Separated(cb, ca);
		}

		// True when one of the first box's edge normals separates the two boxes.
		private static bool Separated(Vector2[] first, Vector2[] second)
		{
			for (int i = 0; i < 2; i++)
			{
				Vector2 edge = first[i + 1] - first[i];
				Vector2 axis = new Vector2(-edge.y, edge.x);
				float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
				foreach (Vector2 p in first) { float d = Vector2.Dot(p, axis); minA = Math.Min(minA, d); maxA = Math.Max(maxA, d); }
				foreach (Vector2 p in second) { float d = Vector2.Dot(p, axis); minB = Math.Min(minB, d); maxB = Math.Max(maxB, d); }
				if (maxA < minB || maxB < minA) return true;
			}
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal Vector2[] WorldCorners()
		{
			Vector2 h = size / 2f;
			return new Vector2[]
			{
				transform.TransformPoint(offset + new Vector2(-h.x, -h.y)),
				transform.TransformPoint(offset + new Vector2(h.x, -h.y)),
				transform.TransformPoint(offset + new Vector2(h.x, h.y)),
				transform.TransformPoint(offset + new Vector2(-h.x, h.y))
			};
		}

		private Vector2 LocalPoint(Vector2 world)
		{
			Vector3 p = transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z));
			return new Vector2(p.x, p.y) - offset;
		}

		// Worked in the box's own space, where the ray keeps its parameter.
		internal override bool RayHit(Vector2 origin, Vector2 dir, out float t)
		{
			Vector2 o = LocalPoint(origin);
			Vector2 d = LocalPoint(origin + dir) - o;
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float half = (axis == 0 ? size.x : size.y) / 2f;
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
				if (Math.Abs(da) < 1E-12f)
				{
					if (oa < -half || oa > half) { t = 0f; return false; }
					continue;
				}
				float t1 = (-half - oa) / da, t2 = (half - oa) / da;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) { t = 0f; return false; }
			}
			t = tMin;
			return true;
		}

		internal override bool OverlapsCircle(Vector2 center, float radius)
		{
			Vector2 p = LocalPoint(center);
			Vector2 h = size / 2f;
			Vector2 closest = new Vector2(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y)) + offset;
			Vector2 world = transform.TransformPoint(closest);
			return (world - center).sqrMagnitude <= radius * radius;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal Vector2 WorldCenter { get { return transform.TransformPoint(offset); } }

		// As in Unity, the circle stays round and takes the larger of the x and y scales.
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal override bool RayHit(Vector2 origin, Vector2 dir, out float t)
		{
			Vector2 m = origin - WorldCenter;
			float r = WorldRadius;
			float c = m.sqrMagnitude - r * r;
			t = 0f;
			if (c <= 0f) return true;
			float a = dir.sqrMagnitude;
			if (a < 1E-12f) return false;
			float b = Vector2.Dot(m, dir);
			float disc = b * b - a * c;
			if (b > 0f || disc < 0f) return false;
			t = (-b - (float)Math.Sqrt(disc)) / a;
			return true;
		}

		internal override bool OverlapsCircle(Vector2 center, float otherRadius)
		{
			float r = WorldRadius + otherRadius;
			return (center - WorldCenter).sqrMagnitude <= r * r;
		}
	}

	public class Rigidbody2D : Component
	{
		private bool kinematic;
		private Vector2 pendingForce;

		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;

		// A body made kinematic stops where it is; forces and gravity no longer move it.
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				kinematic = value;
				if (value)
				{
					velocity = Vector2.zero;
					pendingForce = Vector2.zero;
				}
			}
		}

		// Applied over the next simulation step, as Unity's ForceMode2D.Force is.
		public void AddForce(Vector2 force)
		{
			if (!kinematic) pendingForce += force;
		}

		internal void Step(float step)
		{
			if (kinematic) return;
			velocity += (pendingForce / mass + Physics2D.gravity * gravityScale) * step;
			pendingForce = Vector2.zero;
			Vector2 move = velocity * step;
			// The body moves by its velocity alone: a solid (non-trigger) collider never stops or
			// pushes it in this stub, unlike Unity, which resolves collisions between solid
			// colliders and sends OnCollisionEnter2D.
			transform.position += new Vector3(move.x, move.y, 0f);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		private static readonly HashSet<Tuple<Collider2D, Collider2D>> triggerContacts = new HashSet<Tuple<Collider2D, Collider2D>>();

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		private static List<Collider2D> LiveColliders()
		{
			List<Collider2D> live = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (c.IsLive) live.Add(c);
			}
			return live;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		// Every collider along the ray, nearest first; one the ray starts in is hit at the origin. Hits at the
		// same distance come nearest the camera (lowest z) first, then in the colliders' order.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in LiveColliders())
			{
				float t;
				if (c.RayHit(origin, dir, out t))
				{
					hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
				}
			}
			return hits.OrderBy(h => h.distance).ThenBy(h => h.collider.transform.position.z).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in LiveColliders())
			{
				if (c.OverlapsCircle(point, radius)) found.Add(c);
			}
			return found.ToArray();
		}

		// One physics step: bodies fall and move, and a trigger that starts touching another
		// collider (one of the two carrying a Rigidbody2D, as Unity asks) raises OnTriggerEnter2D
		// on both objects.
		public static void Simulate(float step)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body != null && body.gameObject.activeInHierarchy) body.Step(step);
			}

			List<Collider2D> live = LiveColliders();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<Tuple<Collider2D, Collider2D>> entered = new List<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (!a.Overlaps(b)) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!triggerContacts.Contains(pair) && !triggerContacts.Contains(Tuple.Create(b, a))) entered.Add(pair);
				}
			}
			triggerContacts.Clear();
			triggerContacts.UnionWith(now);
			// Only entering is reported here. A pair that stops touching just drops out of the
			// contact set, and no message is sent while a pair keeps touching. Unity also sends
			// OnTriggerExit2D and OnTriggerStay2D.
			foreach (Tuple<Collider2D, Collider2D> pair in entered)
			{
				if (pair.Item1.IsLive) pair.Item1.gameObject.SendMessage("OnTriggerEnter2D", pair.Item2, SendMessageOptions.DontRequireReceiver);
				if (pair.Item2.IsLive) pair.Item2.gameObject.SendMessage("OnTriggerEnter2D", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
