// Stand-in for Unity's 2D physics, reduced to axis-aligned boxes: bodies integrate velocity and stop on an axis
// where they would enter a solid collider; trigger overlaps send OnTriggerEnter2D/Stay2D/Exit2D; queries answer
// from collider bounds and layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
	[Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
	public enum CapsuleDirection2D { Vertical, Horizontal }

	public class PhysicsMaterial2D : Object
	{
		public float friction { get; set; } = 0.4f;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();
		public Collider2D() { all.Add(this); }
		internal override object CopyForClone() { Collider2D c = (Collider2D)base.CopyForClone(); all.Add(c); return c; }
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		internal bool Live => !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		protected virtual Vector2 LocalSize => Vector2.zero;
		protected virtual Vector2 LocalCenter => offset;

		/// <summary>World axis-aligned box: the local box scaled by the transform; rotation is ignored.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 c = LocalCenter;
				Vector2 p = transform.position;
				Vector2 size = LocalSize;
				return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)));
			}
		}

		/// <summary>
		/// Every live collider whose box overlaps is counted, including triggers and ignored
		/// layers. Unity returns only the contacts the physics step actually made.
		/// </summary>
		public int GetContacts(Collider2D[] results)
		{
			int n = 0;
			foreach (Collider2D c in all)
			{
				if (n >= results.Length) break;
				if (c != this && c.Live && Physics2D.Overlaps(bounds, c.bounds)) results[n++] = c;
			}
			return n;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		protected override Vector2 LocalSize => size;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		protected override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
	}

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
		public CapsuleDirection2D direction { get; set; }
		protected override Vector2 LocalSize => size;
	}

	public class PolygonCollider2D : Collider2D
	{
		readonly List<Vector2[]> paths = new List<Vector2[]>();
		public int pathCount
		{
			get => paths.Count;
			set { while (paths.Count < value) paths.Add(new Vector2[0]); while (paths.Count > value) paths.RemoveAt(paths.Count - 1); }
		}
		public void SetPath(int index, Vector2[] points) { pathCount = Math.Max(pathCount, index + 1); paths[index] = points.ToArray(); }
		IEnumerable<Vector2> Points => paths.SelectMany(p => p);
		protected override Vector2 LocalSize => Points.Any() ? new Vector2(Points.Max(p => p.x) - Points.Min(p => p.x), Points.Max(p => p.y) - Points.Min(p => p.y)) : Vector2.zero;
		protected override Vector2 LocalCenter => Points.Any() ? offset + new Vector2((Points.Max(p => p.x) + Points.Min(p => p.x)) / 2, (Points.Max(p => p.y) + Points.Min(p => p.y)) / 2) : offset;
	}

	public class PlatformEffector2D : Behaviour
	{
		public float surfaceArc { get; set; } = 180f;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody2D rigidbody => collider.attachedRigidbody;
	}

	public class Rigidbody2D : Component
	{
		internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
		public Rigidbody2D() { all.Add(this); }
		internal override object CopyForClone() { Rigidbody2D r = (Rigidbody2D)base.CopyForClone(); all.Add(r); return r; }
		Vector2 force;
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool simulated { get; set; } = true;
		public RigidbodyType2D bodyType { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
		public Vector2 position { get => transform.position; set => transform.position = value; }
		public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}
		/// <summary>
		/// The body is empty, so the body keeps being simulated. Unity would put it to sleep until
		/// something wakes it.
		/// </summary>
		public void Sleep() { }

		IEnumerable<Collider2D> Own => Collider2D.all.Where(c => c.Live && !c.isTrigger && c.attachedRigidbody == this);

		internal void Step(float dt)
		{
			// angularDrag and interpolation are stored but never used here, and nothing rotates
			// the body. Unity applies both.
			if (!simulated || destroyed || !gameObject.activeInHierarchy || bodyType == RigidbodyType2D.Static) { force = Vector2.zero; return; }
			if (bodyType == RigidbodyType2D.Dynamic)
			{
				velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
				velocity *= 1f / (1f + drag * dt);
			}
			force = Vector2.zero;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity = new Vector2(0, velocity.y);
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity = new Vector2(velocity.x, 0);
			Vector2 move = velocity * dt;
			List<Collider2D> own = Own.ToList();
			if (own.Count == 0 || bodyType == RigidbodyType2D.Kinematic) { position += move; return; }
			List<Collider2D> solids = Collider2D.all.Where(c => c.Live && !c.isTrigger && c.attachedRigidbody != this && !Physics2D.IgnoresLayers(gameObject.layer, c.gameObject.layer)).ToList();
			Depenetrate(own, solids);
			for (int axis = 0; axis < 2; axis++)
			{
				float d = move[axis];
				if (d == 0) continue;
				Bounds body = Union(own);
				foreach (Collider2D s in solids)
				{
					Bounds b = s.bounds;
					int other = 1 - axis;
					if (body.max[other] <= b.min[other] + 1e-4f || body.min[other] >= b.max[other] - 1e-4f) continue;
					if (s.usedByEffector && s.GetComponent<PlatformEffector2D>() != null && (axis == 0 || d > 0 || body.min.y < b.max.y - 1e-3f)) continue;
					if (d > 0 && body.max[axis] <= b.min[axis] + 1e-4f) d = Math.Min(d, b.min[axis] - body.max[axis]);
					else if (d < 0 && body.min[axis] >= b.max[axis] - 1e-4f) d = Math.Max(d, b.max[axis] - body.min[axis]);
				}
				if (d != move[axis])
				{
					Vector2 v = velocity;
					v[axis] = 0;
					// Resting on a surface, sliding slows by friction (the collider's material, else Unity's 0.4).
					if (axis == 1 && move[1] < 0)
					{
						float slow = (own[0].sharedMaterial?.friction ?? 0.4f) * Math.Abs(Physics2D.gravity.y * gravityScale) * dt;
						v.x = Math.Sign(v.x) * Math.Max(0, Math.Abs(v.x) - slow);
					}
					velocity = v;
				}
				Vector2 p = position;
				p[axis] += d;
				position = p;
			}
		}

		/// <summary>
		/// A body placed inside solids is pushed out the shortest way from the box around all of them, as a physics
		/// engine resolves overlaps (touching boxes act as one surface).
		/// </summary>
		void Depenetrate(List<Collider2D> own, List<Collider2D> solids)
		{
			for (int pass = 0; pass < 3; pass++)
			{
				Bounds body = Union(own);
				List<Collider2D> inside = solids.Where(s => Physics2D.Overlaps(body, s.bounds) && !(s.usedByEffector && s.GetComponent<PlatformEffector2D>() != null)).ToList();
				if (inside.Count == 0) return;
				Bounds b = Union(inside);
				float up = b.max.y - body.min.y, down = body.max.y - b.min.y, right = b.max.x - body.min.x, left = body.max.x - b.min.x;
				float least = Math.Min(Math.Min(up, down), Math.Min(right, left));
				position += least == up ? new Vector2(0, up) : least == down ? new Vector2(0, -down) : least == right ? new Vector2(right, 0) : new Vector2(-left, 0);
			}
		}

		static Bounds Union(List<Collider2D> cs)
		{
			Vector3 min = cs[0].bounds.min, max = cs[0].bounds.max;
			foreach (Collider2D c in cs)
			{
				min = new Vector3(Math.Min(min.x, c.bounds.min.x), Math.Min(min.y, c.bounds.min.y));
				max = new Vector3(Math.Max(max.x, c.bounds.max.x), Math.Max(max.y, c.bounds.max.y));
			}
			return new Bounds((min + max) / 2, max - min);
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		internal static bool IgnoresLayers(int a, int b) => ignored.Contains((a, b));

		// Axis-aligned bounds in 2D; z is ignored.
		internal static bool Overlaps(Bounds a, Bounds b) => a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

		static IEnumerable<Collider2D> Query(int mask) => Collider2D.all.Where(c => c.Live && (mask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger)).ToList();

		/// <summary>
		/// Only trigger messages are produced. Solid contacts stop movement in Rigidbody2D.Step but
		/// send no OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D, all of which Unity
		/// sends.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Rigidbody2D.all.ToList()) rb.Step(dt);
			Rigidbody2D.all.RemoveAll(r => r.destroyed);
			Collider2D.all.RemoveAll(c => c.destroyed);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<Collider2D> live = Collider2D.all.Where(c => c.Live).ToList();
			foreach (Collider2D t in live.Where(c => c.isTrigger))
			{
				foreach (Collider2D o in live)
				{
					if (o == t || (t.attachedRigidbody == null && o.attachedRigidbody == null) || t.attachedRigidbody != null && t.attachedRigidbody == o.attachedRigidbody) continue;
					if (IgnoresLayers(t.gameObject.layer, o.gameObject.layer) || !Overlaps(t.bounds, o.bounds)) continue;
					now.Add((t, o));
				}
			}
			foreach ((Collider2D t, Collider2D o) in now) Send(t, o, touching.Contains((t, o)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach ((Collider2D t, Collider2D o) in touching.Where(p => !now.Contains(p)).ToList())
			{
				if (!t.destroyed && !o.destroyed) Send(t, o, "OnTriggerExit2D");
			}
			touching = now;
		}

		static void Send(Collider2D trigger, Collider2D other, string message)
		{
			Deliver(trigger.gameObject, other, message);
			Deliver(other.gameObject, trigger, message);
		}

		static void Deliver(GameObject g, Collider2D arg, string message)
		{
			if (g == null || g.destroyed) return;
			foreach (Component c in g.components.ToList())
			{
				if (c is Behaviour b && b.isActiveAndEnabled) PlayerLoop.Call(c, message, arg);
			}
		}

		/// <summary>
		/// The default mask ~0 includes every layer. Unity's default for these overloads is
		/// DefaultRaycastLayers, which leaves out the Ignore Raycast layer.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, ~0);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, ~0);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			RaycastHit2D best = new RaycastHit2D();
			float bestT = distance;
			foreach (Collider2D c in Query(layerMask))
			{
				Bounds b = c.bounds;
				float tmin = 0, tmax = bestT;
				Vector2 normal = Vector2.zero;
				bool hit = true;
				for (int axis = 0; axis < 2 && hit; axis++)
				{
					float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
					if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) hit = false; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					Vector2 n = Vector2.zero;
					n[axis] = d > 0 ? -1 : 1;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > tmin) { tmin = t1; normal = n; }
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) hit = false;
				}
				if (!hit || tmin > bestT || (best.collider != null && tmin >= best.distance)) continue;
				best = new RaycastHit2D { collider = c, point = origin + dir * tmin, normal = normal, distance = tmin, fraction = float.IsInfinity(distance) ? 0 : tmin / distance };
				bestT = tmin;
			}
			return best;
		}

		/// <summary>
		/// The angle argument is ignored, so the box stays axis-aligned. Unity rotates the box by
		/// this angle.
		/// </summary>
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = ~0) => OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = ~0)
		{
			Bounds box = new Bounds(point, size);
			return Query(layerMask).Where(c => Overlaps(box, c.bounds)).ToArray();
		}
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = ~0)
		{
			return Query(layerMask).FirstOrDefault(c =>
			{
				Bounds b = c.bounds;
				float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
				float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
				return dx * dx + dy * dy < radius * radius;
			});
		}
	}
}
