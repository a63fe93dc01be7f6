// Engine stand-in (not a physics engine): colliders are axis-aligned boxes around their object's
// position; rigidbodies move by their velocity with no gravity; contacts, triggers, line casts and
// the character controller are answered from those boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal Vector3 Min { get { return transform.position - size / 2; } }
		internal Vector3 Max { get { return transform.position + size / 2; } }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min = Min, max = Max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}

		internal bool Holds(Vector3 p)
		{
			Vector3 min = Min, max = Max;
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = Min, b = Max, c = other.Min, d = other.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}

		// The Rigidbody on its object or a parent.
		public new Rigidbody rigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity { get; private set; }
		// No gravity here: the controller always stands on its plane.
		public bool isGrounded { get { return true; } }

		/// <summary>
		/// The motion is applied in full, even into a solid box, where the engine's controller
		/// stops or slides against it; a solid box only raises OnControllerColliderHit.
		/// </summary>
		public void Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			foreach (Collider other in Physics.Others(this))
			{
				bool touching = Overlaps(other);
				if (other.isTrigger) Physics.Touch(this, other, touching);
				else if (touching)
					gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = other }, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// The engine's SimpleMove also applies gravity and returns isGrounded; here the vertical
		/// part is dropped and the result is always true.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0;
			Move(speed * Time.deltaTime);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;

		// Away from the point, lifted by the upward modifier, less with distance, nothing beyond the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			// In the engine a radius of zero reaches every distance and the default force mode
			// spreads the push over a physics step; here all of force over mass goes into velocity
			// at once.
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (distance > explosionRadius) return;
			Vector3 direction = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			velocity = velocity + direction * (explosionForce * (1 - distance / explosionRadius) / mass);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear()
		{
			ignored.Clear();
			touching.Clear();
		}

		static IEnumerable<Collider> All() { return Host.ActiveObjects().SelectMany(g => g.components.OfType<Collider>()).ToList(); }

		// The colliders that c can touch: not in its own hierarchy and not ignored with it.
		internal static IEnumerable<Collider> Others(Collider c)
		{
			Transform root = c.transform.root;
			return All().Where(o => o.transform.root != root && !ignored.Contains((c, o)) && !ignored.Contains((o, c)));
		}

		// Records whether a and b touch; the first frame they do, each gets its message.
		internal static void Touch(Collider a, Collider b, bool now)
		{
			bool before = touching.Contains((a, b)) || touching.Contains((b, a));
			touching.Remove((a, b));
			touching.Remove((b, a));
			if (!now) return;
			touching.Add((a, b));
			if (before) return;
			// Only Enter messages are sent; the engine also sends Stay each frame of contact and
			// Exit when it ends.
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Vector3 point = b.ClosestPointOnBounds(a.transform.position);
			Vector3 normal = (a.transform.position - point).normalized;
			var contact = new[] { new ContactPoint { point = point, normal = normal.magnitude > 0 ? normal : Vector3.up } };
			a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, contacts = contact }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, contacts = contact }, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Step(float deltaTime)
		{
			List<Rigidbody> bodies = Host.ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
			foreach (Rigidbody body in bodies)
				body.transform.position = body.transform.position + body.velocity * deltaTime;
			foreach (Rigidbody body in bodies.Where(b => !b.destroyed))
				foreach (Collider mine in body.gameObject.components.OfType<Collider>().ToList())
					foreach (Collider other in Others(mine))
						if (!mine.destroyed) Touch(mine, other, mine.Overlaps(other));
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return All().Where(c => Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();
		}

		// The first non-trigger collider the segment enters, skipping those that hold its start.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			// The engine's Linecast hits triggers too under its default query setting; here they
			// are skipped.
			hitInfo = default(RaycastHit);
			float nearest = float.MaxValue;
			Vector3 d = end - start;
			foreach (Collider c in All().Where(c => !c.isTrigger && !c.Holds(start)))
			{
				float enter = 0, exit = 1;
				float[] s = { start.x, start.y, start.z }, dir = { d.x, d.y, d.z };
				float[] lo = { c.Min.x, c.Min.y, c.Min.z }, hi = { c.Max.x, c.Max.y, c.Max.z };
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f)
					{
						if (s[i] < lo[i] || s[i] > hi[i]) exit = -1;
						continue;
					}
					float t0 = (lo[i] - s[i]) / dir[i], t1 = (hi[i] - s[i]) / dir[i];
					enter = Math.Max(enter, Math.Min(t0, t1));
					exit = Math.Min(exit, Math.Max(t0, t1));
				}
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hitInfo = new RaycastHit { collider = c, point = start + d * enter };
				}
			}
			return hitInfo.collider != null;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add((collider1, collider2));
			else ignored.Remove((collider1, collider2));
		}
	}
}
