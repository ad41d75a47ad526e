// Stand-in for the Unity engine: plain 2D physics (bodies, box colliders, push-out, triggers, queries).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }
	public enum CollisionDetectionMode2D { None, Discrete, Continuous }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public CollisionDetectionMode2D collisionDetectionMode;
		public RigidbodyInterpolation2D interpolation;
		[NoCopy] internal Vector2 force;
		[NoCopy] internal float torque;
		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode) {
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}
		public void AddTorque(float t) { torque += t; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual Vector2 LocalSize { get { return Vector2.zero; } }
		// La boîte du monde alignée sur les axes, de ses quatre coins.
		public Bounds bounds {
			get {
				Vector2 h = LocalSize * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(new Vector3(offset.x - h.x, offset.y - h.y, 0)), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(new Vector3(offset.x + h.x, offset.y - h.y, 0)));
				b.Encapsulate(transform.TransformPoint(new Vector3(offset.x - h.x, offset.y + h.y, 0)));
				b.Encapsulate(transform.TransformPoint(new Vector3(offset.x + h.x, offset.y + h.y, 0)));
				return b;
			}
		}
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector2 LocalSize { get { return size; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public float distance;
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const float friction = 0.4f;
		static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { ignored.Clear(); ignoredLayers.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) {
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) {
			if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }
			else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
		}
		static bool Ignored(Collider2D a, Collider2D b) {
			return ignored.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
		}

		static Collider2D[] Colliders() {
			return Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToArray();
		}
		static bool InMask(Collider2D c, int mask) { return ((1 << c.gameObject.layer) & mask) != 0; }
		static bool Overlap(Bounds a, Bounds b, float tolerance) {
			return a.min.x < b.max.x + tolerance && a.max.x > b.min.x - tolerance && a.min.y < b.max.y + tolerance && a.max.y > b.min.y - tolerance;
		}

		// Un pas : vitesse et position des corps, sortie des solides, messages des déclencheurs.
		internal static void Step(float dt) {
			// Solid contacts only push the body out and damp its velocity; unlike Unity, no
			// OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D messages are sent, and
			// contact never changes rotation. When two bodies overlap, each one pushes itself
			// fully out, and mass plays no part.
			Collider2D[] all = Colliders();
			foreach (Rigidbody2D body in Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray()) {
				if (body.destroyed) continue;
				body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
				// Torque is divided by mass here, unlike Unity, which divides it by the body's
				// rotational inertia.
				body.angularVelocity += body.torque / body.mass * dt;
				body.force = Vector2.zero; body.torque = 0;
				body.transform.position += (Vector3)(body.velocity * dt);
				if (body.angularVelocity != 0) body.transform.Rotate(0, 0, body.angularVelocity * dt);
				foreach (Collider2D mine in all.Where(c => !c.isTrigger && c.attachedRigidbody == body))
					foreach (Collider2D other in all) {
						if (other.isTrigger || other.attachedRigidbody == body || !mine.Live || !other.Live || Ignored(mine, other)) continue;
						PushOut(body, mine.bounds, other.bounds);
					}
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider2D a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || Ignored(a, b)) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (Overlap(a.bounds, b.bounds, 0.0001f)) now.Add((a, b));
				}
			foreach (var p in touching.ToArray())
				if (!now.Contains(p)) {
					if (!p.Item1.Live || !p.Item2.Live) { Leave(p.Item1.Live ? p.Item2 : p.Item1); continue; }
					touching.Remove(p);
					Both(p, "OnTriggerExit2D");
				}
			foreach (var p in now) {
				if (!p.Item1.Live || !p.Item2.Live) continue;
				Both(p, touching.Add(p) ? "OnTriggerEnter2D" : "OnTriggerStay2D");
			}
		}
		// Un collider désactivé ou détruit au contact : le côté resté l'apprend, comme dans Unity (callbacksOnDisable).
		internal static void Leave(Collider2D gone) {
			foreach (var p in touching.Where(p => p.Item1 == gone || p.Item2 == gone).ToArray()) {
				touching.Remove(p);
				Collider2D other = p.Item1 == gone ? p.Item2 : p.Item1;
				if (other.Live) Tell(other, gone, "OnTriggerExit2D");
			}
		}
		static void Both((Collider2D, Collider2D) p, string message) {
			Tell(p.Item1, p.Item2, message);
			if (p.Item1.Live && p.Item2.Live) Tell(p.Item2, p.Item1, message);
		}
		static void Tell(Collider2D to, Collider2D other, string message) {
			Engine.Send(to.gameObject, message, other);
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject && to.Live) Engine.Send(body.gameObject, message, other);
		}
		static void PushOut(Rigidbody2D body, Bounds a, Bounds b) {
			if (!Overlap(a, b, 0)) return;
			float right = b.max.x - a.min.x, left = a.max.x - b.min.x, up = b.max.y - a.min.y, down = a.max.y - b.min.y;
			float m = Math.Min(Math.Min(right, left), Math.Min(up, down));
			Vector3 move = m == right ? new Vector3(right, 0) : m == left ? new Vector3(-left, 0) : m == up ? new Vector3(0, up) : new Vector3(0, -down);
			body.transform.position += move;
			// La vitesse perdue contre l'autre freine le glissement le long du contact (frottement 0,4 de Unity).
			if (move.x > 0 && body.velocity.x < 0 || move.x < 0 && body.velocity.x > 0) {
				body.velocity.y = Mathf.MoveTowards(body.velocity.y, 0, friction * Math.Abs(body.velocity.x));
				body.velocity.x = 0;
			}
			if (move.y > 0 && body.velocity.y < 0 || move.y < 0 && body.velocity.y > 0) {
				body.velocity.x = Mathf.MoveTowards(body.velocity.x, 0, friction * Math.Abs(body.velocity.y));
				body.velocity.y = 0;
			}
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, ~(1 << 2)); }
		// Le plus proche touché ; de l'intérieur d'une boîte, à distance 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			Vector2 d = direction.normalized;
			RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
			foreach (Collider2D c in Colliders()) {
				if (!InMask(c, layerMask)) continue;
				Bounds b = c.bounds;
				float tmin = 0, tmax = distance;
				bool hit = true;
				for (int axis = 0; axis < 2 && hit; axis++) {
					float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
					float lo = b.min[axis], hi = b.max[axis];
					if (Math.Abs(dir) < 1e-8f) { if (o < lo || o > hi) hit = false; continue; }
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					tmin = Math.Max(tmin, t1);
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) hit = false;
				}
				if (hit && tmin < best.distance)
					best = new RaycastHit2D { collider = c, distance = tmin };
			}
			return best.collider == null ? new RaycastHit2D() : best;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return OverlapCircleAll(point, radius, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, ~(1 << 2)); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
			// Each collider is tested through its axis-aligned bounds, so a rotated box reaches
			// further than its real shape, unlike Unity, which tests the exact collider shape.
			return Colliders().Where(c => {
				if (!InMask(c, layerMask)) return false;
				Bounds b = c.bounds;
				float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
		}
	}
}
