// Stand-in for the Unity engine (UnityEngine), not the engine itself: plain 2D physics with
// forces, gravity, fixed joints and circle overlaps, and no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float gravityScale = 1f;
		public Vector2 velocity;
		internal Vector2 force;
		bool kinematic;

		/// <summary>A kinematic body is not moved by the physics; making it so stops it.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				kinematic = value;
				velocity = Vector2.zero;
			}
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
			{
				velocity += force / mass;
			}
			else
			{
				this.force += force;
			}
		}
	}

	public class FixedJoint2D : Behaviour
	{
		public Vector2 anchor;
		public Vector2 connectedAnchor;
		public Rigidbody2D connectedBody;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	/// <summary>The collider that the host builds with.</summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		internal static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Engine.Components<CircleCollider2D>().FindAll(x => x.enabled && Touch(x, point, radius)).ToArray();
		}

		static bool Touch(CircleCollider2D collider, Vector2 point, float radius)
		{
			return ((Vector2)collider.transform.position - point).magnitude <= collider.radius + radius;
		}

		/// <summary>
		/// Moves the free bodies, holds the jointed ones at their connected point, and tells the
		/// colliders that begin to overlap.
		/// </summary>
		internal static void Step(float seconds)
		{
			// Kinematic bodies never move here, and colliders pass through each other; in Unity a
			// kinematic Rigidbody2D moves by its velocity, and solid colliders are pushed apart.
			foreach (var body in Engine.Components<Rigidbody2D>())
			{
				if (!body.isKinematic)
				{
					body.velocity += (gravity * body.gravityScale + body.force / body.mass) * seconds;
					body.transform.position += (Vector3)(body.velocity * seconds);
				}
				body.force = Vector2.zero;
			}

			foreach (var joint in Engine.Components<FixedJoint2D>())
			{
				var body = joint.GetComponent<Rigidbody2D>();
				if (joint.enabled && !body.isKinematic)
				{
					var other = joint.connectedBody;
					var target = other == null ? (Vector3)joint.connectedAnchor : other.transform.TransformPoint(joint.connectedAnchor);
					// The body is set onto its connected point and takes the other body's
					// velocity, while the other body is left alone; Unity's FixedJoint2D is a
					// constraint that acts on both bodies.
					body.transform.position += target - body.transform.TransformPoint(joint.anchor);
					body.velocity = other == null ? Vector2.zero : other.velocity;
				}
			}

			var colliders = Engine.Components<CircleCollider2D>().FindAll(x => x.enabled);
			var touching = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; ++i)
			{
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					var a = colliders[i];
					var b = colliders[j];
					if (a.gameObject != b.gameObject && Touch(a, b.transform.position, b.radius))
					{
						touching.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
					}
				}
			}

			foreach (var pair in touching)
			{
				if (!contacts.Contains(pair))
				{
					Enter(pair.Key, pair.Value);
					Enter(pair.Value, pair.Key);
				}
			}
			contacts.Clear();
			contacts.UnionWith(touching);
		}

		static void Enter(Collider2D self, Collider2D other)
		{
			foreach (var behaviour in self.gameObject.components.FindAll(x => x is MonoBehaviour))
			{
				if (self.isTrigger || other.isTrigger)
				{
					Engine.Send(behaviour, "OnTriggerEnter2D", other);
				}
				else
				{
					Engine.Send(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
				}
			}
		}
	}
}
