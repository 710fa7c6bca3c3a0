// Stand-in for the Unity engine's 2D physics: bodies under gravity, solid and trigger boxes,
// contact messages and raycasts against boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		internal Vector2 force;

		public void AddForce(Vector2 force) {						// mass 1, used over the next step
			this.force += force;
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;
		internal Vector2 min => (Vector2) transform.position + center - size * 0.5f;
		internal Vector2 max => (Vector2) transform.position + center + size * 0.5f;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public static class LayerMask {
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle" };	// the game's layers

		public static int NameToLayer(string layerName) {
			return Array.IndexOf(layers, layerName);
		}
	}

	public static class Physics2D {
		const float Skin = 0.001f;									// boxes this close touch; deeper than this they overlap
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		static BoxCollider2D[] Boxes() {
			return Engine.Active().SelectMany(go => go.components).OfType<BoxCollider2D>().ToArray();
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b, float margin) {
			return Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x) > margin && Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y) > margin;
		}

		internal static void Step(float dt) {
			foreach (Rigidbody2D body in Engine.Active().SelectMany(go => go.components).OfType<Rigidbody2D>().ToArray()) {
				body.velocity += (new Vector2(0, -9.81f) * body.gravityScale + body.force) * dt;
				body.force = Vector2.zero;
				BoxCollider2D box = body.GetComponent<BoxCollider2D>();
				Move(body, box, new Vector2(body.velocity.x * dt, 0));
				Move(body, box, new Vector2(0, body.velocity.y * dt));
			}
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			BoxCollider2D[] boxes = Boxes();
			foreach (BoxCollider2D a in boxes.Where(box => box.rigidbody2D != null))
				foreach (BoxCollider2D b in boxes.Where(box => box != a && Overlap(a, box, -Skin) && !touching.Contains((box, a))))
					touching.Add((a, b));
			// Only the Enter messages are sent; this stub never sends the Stay or Exit messages
			// that Unity sends while and after boxes touch.
			foreach ((Collider2D a, Collider2D b) in touching.Where(pair => !contacts.Contains(pair) && !contacts.Contains((pair.Item2, pair.Item1)))) {
				bool trigger = a.isTrigger || b.isTrigger;
				a.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object) b : new Collision2D { gameObject = b.gameObject });
				b.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object) a : new Collision2D { gameObject = a.gameObject });
			}
			contacts = touching;
		}

		// Moves a body along one axis and pushes its box back out of each solid box that it entered.
		static void Move(Rigidbody2D body, BoxCollider2D box, Vector2 delta) {
			BoxCollider2D[] clear = box == null || box.isTrigger ? new BoxCollider2D[0] : Boxes().Where(other => other != box && !other.isTrigger && !Overlap(box, other, Skin)).ToArray();
			body.transform.position += (Vector3) delta;
			foreach (BoxCollider2D solid in clear.Where(other => Overlap(box, other, Skin))) {
				Vector3 position = body.transform.position;
				if (delta.x > 0)
					position.x -= box.max.x - solid.min.x;
				else if (delta.x < 0)
					position.x += solid.max.x - box.min.x;
				else if (delta.y > 0)
					position.y -= box.max.y - solid.min.y;
				else
					position.y += solid.max.y - box.min.y;
				body.transform.position = position;
				if (delta.x != 0)
					body.velocity.x = 0;
				else
					body.velocity.y = 0;
			}
		}

		// The nearest box on the mask's layers that the segment meets, one that it starts in included.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (BoxCollider2D box in Boxes().Where(box => (layerMask & 1 << box.gameObject.layer) != 0)) {
				// enter and exit count in multiples of direction, so distance means world units
				// only for a unit direction, which Unity gives for any direction.
				float enter = 0, exit = distance;						// directions in the game are unit vectors
				if (Slab(origin.x, direction.x, box.min.x, box.max.x, ref enter, ref exit) && Slab(origin.y, direction.y, box.min.y, box.max.y, ref enter, ref exit) && enter < nearest) {
					nearest = enter;
					hit.collider = box;
				}
			}
			return hit;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit) {
			if (direction == 0)
				return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}
	}
}
