// Stand-in for the Unity engine's 2D physics, kept plain: bodies with gravity, forces and
// velocity; box colliders; static colliders that bodies can't pass; trigger and collision
// messages to both objects; a ray cast on a layer mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool fixedAngle;
		internal Vector2 force;
		internal float torque;

		public void AddForce(Vector2 f) {
			force += f;
		}

		public void AddTorque(float t) {
			torque += t;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		internal Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal virtual Rect bounds {
			get { return new Rect(transform.position.x, transform.position.y, 0, 0); }
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		/// <summary>
		/// The box is axis-aligned and ignores the object's rotation. Unity's box turns with the
		/// object.
		/// </summary>
		internal override Rect bounds {
			get {
				Vector3 scale = transform.lossyScale;
				float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
				Vector3 c = transform.position;
				return new Rect(c.x + offset.x * scale.x - w / 2, c.y + offset.y * scale.y - h / 2, w, h);
			}
		}
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		/// <summary>Box2D's limit on how far a body moves in one step.</summary>
		const float maxTranslation = 2f;
		internal static HashSet<(Collider2D, Collider2D, bool)> contacts = new HashSet<(Collider2D, Collider2D, bool)>();

		static List<Collider2D> colliders() {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
		}

		internal static void Step(float dt) {
			List<Collider2D> all = colliders();
			// Only colliders without a rigidbody push bodies out. Two moving bodies therefore pass
			// through each other and only get messages, while Unity makes them collide.
			List<Collider2D> solid = all.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
			foreach (Rigidbody2D body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList()) {
				body.velocity += gravity * body.gravityScale * dt + body.force / body.mass * dt;
				body.force = Vector2.zero;
				Transform t = body.transform;
				if (!body.fixedAngle) {
					body.angularVelocity += body.torque / body.mass * dt;
					Vector3 e = t.rotation.eulerAngles;
					t.rotation = Quaternion.Euler(e.x, e.y, e.z + body.angularVelocity * dt);
				}
				body.torque = 0;
				Vector2 move = body.velocity * dt;
				float length = (float)Math.Sqrt(move.sqrMagnitude);
				if (length > maxTranslation) move = move * (maxTranslation / length);
				t.position = t.position + (Vector3)move;
				foreach (Collider2D own in body.GetComponents<Collider2D>().Where(c => c.enabled && !c.isTrigger)) {
					foreach (Collider2D s in solid) {
						pushOut(body, own, s);
					}
				}
			}
			HashSet<(Collider2D, Collider2D, bool)> now = new HashSet<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !overlaps(a.bounds, b.bounds)) continue;
					now.Add((a, b, a.isTrigger || b.isTrigger));
				}
			}
			foreach ((Collider2D a, Collider2D b, bool trigger) in now) {
				bool stay = contacts.Contains((a, b, trigger));
				if (trigger) {
					string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					Engine.SendAll(a.gameObject, message, b);
					Engine.SendAll(b.gameObject, message, a);
				} else {
					string message = stay ? "OnCollisionStay2D" : "OnCollisionEnter2D";
					Engine.SendAll(a.gameObject, message, new Collision2D { gameObject = b.gameObject });
					Engine.SendAll(b.gameObject, message, new Collision2D { gameObject = a.gameObject });
				}
			}
			// Only triggers get an exit message here. OnCollisionExit2D is never sent, unlike
			// Unity, which sends it when a collision ends.
			foreach ((Collider2D a, Collider2D b, bool trigger) in contacts) {
				if (!trigger || now.Contains((a, b, true)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
				Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
			}
			contacts = now;
		}

		static bool overlaps(Rect a, Rect b) {
			return a.x <= b.x + b.width && b.x <= a.x + a.width && a.y <= b.y + b.height && b.y <= a.y + a.height;
		}

		/// <summary>Moves the body out of a static collider along the shorter way and stops it there.</summary>
		static void pushOut(Rigidbody2D body, Collider2D own, Collider2D s) {
			Rect a = own.bounds, b = s.bounds;
			if (!(a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height)) return;
			float up = b.y + b.height - a.y, down = a.y + a.height - b.y;
			float right = b.x + b.width - a.x, left = a.x + a.width - b.x;
			float dy = up < down ? up : -down, dx = right < left ? right : -left;
			Transform t = body.transform;
			if (Math.Abs(dy) <= Math.Abs(dx)) {
				t.position = t.position + new Vector3(0, dy, 0);
				if (dy > 0 ? body.velocity.y < 0 : body.velocity.y > 0) body.velocity.y = 0;
			} else {
				t.position = t.position + new Vector3(dx, 0, 0);
				if (dx > 0 ? body.velocity.x < 0 : body.velocity.x > 0) body.velocity.x = 0;
			}
		}

		/// <summary>The nearest collider on the mask's layers that the ray meets within distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float best = float.MaxValue;
			foreach (Collider2D c in colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Rect r = c.bounds;
				float near = 0, far = distance;
				if (!slab(origin.x, direction.x, r.x, r.x + r.width, ref near, ref far)) continue;
				if (!slab(origin.y, direction.y, r.y, r.y + r.height, ref near, ref far)) continue;
				if (near < best) {
					best = near;
					hit.collider = c;
				}
			}
			return hit;
		}

		static bool slab(float o, float d, float min, float max, ref float near, ref float far) {
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
