// Stand-in for the Unity engine's physics, plainly: every collider is an axis-aligned box (rotation
// ignored); ray casts, overlap tests, the character controller and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal int id;
		public bool isTrigger;

		// The collider's box in world space; false when it has none.
		internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

		internal static bool Boxed(Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
		{
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = center - half;
			max = center + half;
			return true;
		}

		internal override void AfterCopy() { id = ++Physics.lastId; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.localScale;
			return Boxed(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, scale) / 2, out min, out max);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.localScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return Boxed(transform.position + Vector3.Scale(center, s), new Vector3(r, r, r), out min, out max);
		}
	}

	/// <summary>
	/// Without a Box override a mesh collider has no box, so Colliders leaves it out and ray casts,
	/// overlap tests, triggers and the controller never meet it, whereas in Unity it collides by
	/// its mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded { get; private set; }

		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			return Boxed(transform.position + center, new Vector3(radius, Math.Max(height / 2, radius), radius), out min, out max);
		}

		// Moves along x, z, then y, each axis stopping at the face of an active solid box collider.
		// Each collider that stops it gets OnControllerColliderHit on this object afterwards.
		public void Move(Vector3 motion)
		{
			const float skin = 1e-4f;
			// Only box colliders stop the controller, so sphere colliders and other controllers
			// are passed through, whereas Unity stops it at any collider that is not a trigger.
			List<Collider> solids = Physics.Colliders(c => c is BoxCollider && !c.isTrigger && c.gameObject != gameObject);
			List<Collider> hits = new List<Collider>();
			bool grounded = false;
			foreach (int axis in new[] { 0, 2, 1 })
			{
				float d = motion[axis];
				if (d == 0) continue;
				Vector3 min, max, bmin, bmax;
				Box(out min, out max);
				Collider stop = null;
				foreach (Collider solid in solids)
				{
					solid.Box(out bmin, out bmax);
					bool across = true;
					for (int other = 0; other < 3; other++)
						if (other != axis && (min[other] >= bmax[other] - skin || max[other] <= bmin[other] + skin)) across = false;
					if (!across) continue;
					if (d > 0 && max[axis] <= bmin[axis] + skin && max[axis] + d > bmin[axis])
					{
						d = bmin[axis] - max[axis];
						stop = solid;
					}
					if (d < 0 && min[axis] >= bmax[axis] - skin && min[axis] + d < bmax[axis])
					{
						d = bmax[axis] - min[axis];
						grounded |= axis == 1;
						stop = solid;
					}
				}
				Vector3 p = transform.position;
				p[axis] += d;
				transform.position = p;
				if (stop != null) hits.Add(stop);
			}
			isGrounded = grounded;
			foreach (Collider hit in hits)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = hit }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		internal static int lastId;
		internal static HashSet<long> pairs = new HashSet<long>();

		internal static List<Collider> Colliders(Predicate<Collider> filter)
		{
			List<Collider> found = new List<Collider>();
			Vector3 min, max;
			foreach (Component c in Engine.components)
			{
				Collider collider = c as Collider;
				if (collider != null && collider.gameObject.live && collider.Box(out min, out max) && filter(collider)) found.Add(collider);
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			// A mask of -1 takes in every layer, Ignore Raycast too, whereas Unity's default is
			// DefaultRaycastLayers, which leaves that layer out; Linecast below inherits this
			// mask.
			return Raycast(origin, direction, out hitInfo, maxDistance, -1);
		}

		// The nearest hit wins; a collider that holds the ray's origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Colliders(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				Vector3 min, max;
				c.Box(out min, out max);
				float near = 0, far = float.MaxValue;
				bool inside = true, miss = false;
				// Boxes are half-open upward: a ray along a box's top face misses it, one along its
				// bottom face hits it.
				for (int a = 0; a < 3 && !miss; a++)
				{
					bool outside = origin[a] < min[a] || origin[a] >= max[a];
					inside &= !outside;
					if (Math.Abs(dir[a]) < 1e-8f)
					{
						miss = outside;
						continue;
					}
					float t1 = (min[a] - origin[a]) / dir[a], t2 = (max[a] - origin[a]) / dir[a];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (miss || inside || near > best) continue;
				best = near;
				hitInfo.collider = c;
				hitInfo.distance = near;
				hitInfo.point = origin + dir * near;
			}
			return hitInfo.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders(c =>
			{
				Vector3 min, max;
				c.Box(out min, out max);
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return (closest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Box(out amin, out amax);
			b.Box(out bmin, out bmax);
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] || amax[i] <= bmin[i]) return false;
			return true;
		}

		// Once a frame: a trigger that begins to overlap another collider sends OnTriggerEnter to
		// both objects.
		internal static void TriggerPass()
		{
			// No Rigidbody is needed for a trigger message here and only OnTriggerEnter is sent,
			// whereas Unity needs a Rigidbody on one of the two objects and also sends
			// OnTriggerStay and OnTriggerExit.
			List<Collider> all = Colliders(c => true);
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			foreach (Collider trigger in all)
			{
				if (!trigger.isTrigger) continue;
				foreach (Collider other in all)
				{
					if (other.gameObject == trigger.gameObject || other.isTrigger && other.id < trigger.id || !Overlap(trigger, other)) continue;
					long key = (long)Math.Min(trigger.id, other.id) << 32 | (uint)Math.Max(trigger.id, other.id);
					now.Add(key);
					if (!pairs.Contains(key)) entered.Add(new[] { trigger, other });
				}
			}
			pairs = now;
			foreach (Collider[] pair in entered)
			{
				pair[0].gameObject.SendMessage("OnTriggerEnter", pair[1], SendMessageOptions.DontRequireReceiver);
				pair[1].gameObject.SendMessage("OnTriggerEnter", pair[0], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
