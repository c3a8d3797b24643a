// Stand-in for Unity's 2D physics, plain: a simulated Dynamic Rigidbody2D falls under gravity and
// comes to rest on top of the first non-trigger collider it meets; BoxCollider2D boxes are
// axis-aligned; pairs of colliders that begin to touch get OnTriggerEnter2D or OnCollisionEnter2D.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public class Rigidbody2D : Component
	{
		public bool simulated = true;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public bool useFullKinematicContacts;
		internal Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual Vector2 Size { get { return Vector2.zero; } }

		/// <summary>
		/// An axis-aligned box that ignores the transform's rotation, unlike Unity's BoxCollider2D,
		/// which turns with its object.
		/// </summary>
		internal void Box(out Vector2 min, out Vector2 max)
		{
			Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
			Vector2 half = new Vector2(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y)) / 2f;
			min = new Vector2(c.x - half.x, c.y - half.y);
			max = new Vector2(c.x + half.x, c.y + half.y);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		const float Touching = 0.005f;
		static HashSet<long> contacts = new HashSet<long>();

		internal static void Clear() { contacts.Clear(); }

		static bool Live(Collider2D c)
		{
			if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) return false;
			Rigidbody2D rb = c.attachedRigidbody;
			return rb == null || rb.simulated;
		}

		static bool Overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax, float margin)
		{
			return amin.x < bmax.x + margin && bmin.x < amax.x + margin && amin.y < bmax.y + margin && bmin.y < amax.y + margin;
		}

		internal static void Simulate(float dt)
		{
			List<Collider2D> live = new List<Collider2D>();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Component c in EngineHost.components)
			{
				if (c is Collider2D && Live((Collider2D)c)) live.Add((Collider2D)c);
				Rigidbody2D rb = c as Rigidbody2D;
				if (rb != null && !rb.destroyed && rb.simulated && rb.bodyType == RigidbodyType2D.Dynamic && rb.gameObject.activeInHierarchy) bodies.Add(rb);
			}
			// Each collider's body, once a frame; falling moves the boxes, not who they belong to.
			Rigidbody2D[] owner = new Rigidbody2D[live.Count];
			for (int i = 0; i < live.Count; i++) owner[i] = live[i].attachedRigidbody;
			foreach (Rigidbody2D rb in bodies) Fall(rb, live, owner, dt);

			Vector2[] min = new Vector2[live.Count], max = new Vector2[live.Count];
			for (int i = 0; i < live.Count; i++) live[i].Box(out min[i], out max[i]);
			HashSet<long> now = new HashSet<long>();
			List<Collider2D[]> begun = new List<Collider2D[]>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Rigidbody2D ra = owner[i], rb = owner[j];
					if ((ra == null && rb == null) || (ra != null && (object)ra == rb) || !Overlap(min[i], max[i], min[j], max[j], Touching)) continue;
					Collider2D a = live[i], b = live[j];
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					now.Add(key);
					if (!contacts.Contains(key)) begun.Add(new[] { a, b });
				}
			}
			contacts = now;
			// Only the start of a contact is reported; Unity also sends stay and exit messages
			// such as OnCollisionExit2D and OnTriggerExit2D.
			foreach (Collider2D[] pair in begun)
			{
				Collider2D a = pair[0], b = pair[1];
				if (!Live(a) || !Live(b)) continue;
				if (a.isTrigger || b.isTrigger)
				{
					EngineHost.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
					EngineHost.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
				}
				else
				{
					EngineHost.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
					EngineHost.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}

		static void Fall(Rigidbody2D rb, List<Collider2D> live, Rigidbody2D[] owner, float dt)
		{
			// Gravity is one fixed constant here, with no mass or gravityScale, whereas Unity
			// scales gravity per body.
			rb.velocity = rb.velocity + gravity * dt;
			Transform t = rb.transform;
			t.position = t.position + (Vector3)(rb.velocity * dt);
			float lift = 0;
			for (int i = 0; i < live.Count; i++)
			{
				if (live[i].isTrigger || (object)owner[i] != rb) continue;
				Vector2 omin, omax;
				live[i].Box(out omin, out omax);
				for (int j = 0; j < live.Count; j++)
				{
					if (live[j].isTrigger || (object)owner[j] == rb) continue;
					Vector2 min, max;
					live[j].Box(out min, out max);
					// Only a landing from above is resolved: the body is lifted onto the other's top.
					if (Overlap(omin, omax, min, max, 0) && (omin.y + omax.y) / 2f > (min.y + max.y) / 2f && max.y - omin.y > lift) lift = max.y - omin.y;
				}
			}
			if (lift > 0)
			{
				t.position = t.position + new Vector3(0, lift, 0);
				rb.velocity = new Vector2(rb.velocity.x, 0);
			}
		}
	}
}
