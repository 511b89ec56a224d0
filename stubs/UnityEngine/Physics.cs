// Stand-in for the Unity engine's physics: axis-aligned boxes (rotation ignored), rays, the
// CharacterController's swept moves, simple rigidbodies under gravity, and the trigger and
// collision messages between colliders that begin or end overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }
		internal Vector3 Min { get { return transform.position + Center - HalfSize; } }
		internal Vector3 Max { get { return transform.position + Center + HalfSize; } }
		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy && !gameObject.asset; } }
		internal Transform Root { get { Transform t = transform; while (t.parent) t = t.parent; return t; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 HalfSize { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		[NonSerialized] public bool isGrounded;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 HalfSize { get { return new Vector3(radius, height / 2, radius); } }

		/// <summary>Moves along x, then y, then z, stopping at solid colliders outside its own hierarchy.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// The controller is an axis-aligned box that stops flat on each axis, unlike Unity's
			// capsule sweep, which slides along slopes and steps up ledges no higher than
			// stepOffset.
			CollisionFlags flags = Physics.Sweep(this, motion);
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		/// <summary>
		/// These three do nothing in this stub, which keeps no normals or bounds, while Unity
		/// computes normals and bounds from the vertices and triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Vector3 Center { get { return (Bound(Math.Min) + Bound(Math.Max)) * 0.5f; } }
		internal override Vector3 HalfSize { get { return (Bound(Math.Max) - Bound(Math.Min)) * 0.5f; } }
		Vector3 Bound(Func<float, float, float> pick)
		{
			if (sharedMesh == null || sharedMesh.vertices.Length == 0) return Vector3.zero;
			Vector3[] v = sharedMesh.vertices;
			return new Vector3(v.Select(p => p.x).Aggregate(pick), v.Select(p => p.y).Aggregate(pick), v.Select(p => p.z).Aggregate(pick));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1f;
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>The force, in local space, applied over one physics step.</summary>
		public void AddRelativeForce(Vector3 force) { velocity += rotation * force / mass * Engine.FixedStep; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public int triangleIndex;
		public Transform transform { get { return collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float Skin = 1e-3f;
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>Overlap by more than the skin; a negative skin counts boxes that touch.</summary>
		static bool Overlap(Vector3 aMin, Vector3 aMax, Collider b, float skin = Skin)
		{
			Vector3 bMin = b.Min, bMax = b.Max;
			for (int i = 0; i < 3; i++)
				if (aMin[i] >= bMax[i] - skin || aMax[i] <= bMin[i] + skin) return false;
			return true;
		}

		static Collider[] Colliders() { return Engine.Each<Collider>().Where(c => c.Live).ToArray(); }

		/// <summary>Every collider that the ray crosses, triggers included.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				RaycastHit hit = new RaycastHit { collider = c, distance = float.MaxValue, triangleIndex = -1 };
				MeshCollider mc = c as MeshCollider;
				if (mc != null) RayMesh(ray, mc, ref hit);
				else RayBox(ray, c.Min, c.Max, ref hit);
				if (hit.distance == float.MaxValue) continue;
				hit.point = ray.origin + ray.direction * hit.distance;
				hits.Add(hit);
			}
			return hits.ToArray();
		}

		static void RayBox(Ray ray, Vector3 min, Vector3 max, ref RaycastHit hit)
		{
			// A ray that starts inside a box hits it at distance 0 here, unlike Unity, whose
			// raycasts ignore colliders that contain the ray's origin.
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ray.direction[i]) < 1e-8f)
				{
					if (ray.origin[i] < min[i] || ray.origin[i] > max[i]) return;
					continue;
				}
				float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near <= far) hit.distance = near;
		}

		static void RayMesh(Ray ray, MeshCollider mc, ref RaycastHit hit)
		{
			if (mc.sharedMesh == null) return;
			Vector3[] v = mc.sharedMesh.vertices;
			int[] tris = mc.sharedMesh.triangles;
			// Vertices are moved by the object's position only, unlike Unity, which also applies
			// the object's rotation and scale to a mesh collider.
			Vector3 offset = mc.transform.position;
			for (int t = 0; t + 2 < tris.Length; t += 3)
			{
				Vector3 a = v[tris[t]] + offset, e1 = v[tris[t + 1]] - v[tris[t]], e2 = v[tris[t + 2]] - v[tris[t]];
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// Both faces of a triangle are hit here, unlike Unity, whose raycasts by default
				// do not hit the back faces of mesh colliders.
				if (Math.Abs(det) < 1e-8f) continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det;
				float d = Vector3.Dot(e2, q) / det;
				if (u < 0 || w < 0 || u + w > 1 || d < 0 || d >= hit.distance) continue;
				hit.distance = d;
				hit.triangleIndex = t / 3;
			}
		}

		/// <summary>Moves a collider's object axis by axis, stopping each axis at the first solid collider outside its hierarchy.</summary>
		internal static CollisionFlags Sweep(Collider self, Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			Transform root = self.Root;
			Collider[] solids = Colliders().Where(c => !c.isTrigger && c.Root != root).ToArray();
			Vector3 pos = self.transform.position, half = self.HalfSize, center = self.Center;
			for (int i = 0; i < 3; i++)
			{
				if (motion[i] == 0) continue;
				pos[i] += motion[i];
				foreach (Collider c in solids)
				{
					if (!Overlap(pos + center - half, pos + center + half, c)) continue;
					pos[i] = motion[i] > 0 ? c.Min[i] - center[i] - half[i] : c.Max[i] - center[i] + half[i];
					if (i == 1) flags |= motion[i] > 0 ? CollisionFlags.Above : CollisionFlags.Below;
					else if (i == 0) flags |= CollisionFlags.Sides;
				}
			}
			self.transform.position = pos;
			return flags;
		}

		static bool HasBody(Collider c)
		{
			for (Transform t = c.transform; t; t = t.parent)
				if (t.GetComponent<Rigidbody>() || t.GetComponent<CharacterController>()) return true;
			return false;
		}

		/// <summary>One physics step: rigidbodies move, then overlaps that began or ended send their messages.</summary>
		internal static void Simulate(float deltaTime)
		{
			foreach (Rigidbody body in Engine.Each<Rigidbody>())
			{
				if (body.useGravity) body.velocity += gravity * deltaTime;
				Collider own = body.GetComponent<Collider>();
				if (!own || own.isTrigger) { body.transform.position += body.velocity * deltaTime; continue; }
				CollisionFlags flags = Sweep(own, body.velocity * deltaTime);
				if ((flags & CollisionFlags.Sides) != 0) body.velocity.x = 0;
				if ((flags & (CollisionFlags.Above | CollisionFlags.Below)) != 0) body.velocity.y = 0;
			}
			Collider[] all = Colliders();
			Transform[] roots = all.Select(c => c.Root).ToArray();
			bool[] bodies = all.Select(HasBody).ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (roots[i] == roots[j] || !(bodies[i] || bodies[j]) || !Overlap(a.Min, a.Max, b, trigger ? Skin : -Skin)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (contacts.Contains(pair)) continue;
					if (trigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
						continue;
					}
					// The contact point is the midpoint of the two objects' positions and the
					// normal points along the line between their centres, unlike Unity, which
					// reports points on the touching surfaces.
					Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
					a.gameObject.SendMessage("OnCollisionEnter", Contact(b, point, (a.transform.position - b.transform.position).normalized), SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", Contact(a, point, (b.transform.position - a.transform.position).normalized), SendMessageOptions.DontRequireReceiver);
				}
			foreach (Tuple<Collider, Collider> pair in contacts)
			{
				// Only trigger pairs get an exit message here; Unity also sends OnCollisionExit,
				// plus OnTriggerStay and OnCollisionStay on every step, none of which this stub
				// sends.
				if (now.Contains(pair) || !pair.Item1 || !pair.Item2 || !(pair.Item1.isTrigger || pair.Item2.isTrigger)) continue;
				pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2, SendMessageOptions.DontRequireReceiver);
				pair.Item2.gameObject.SendMessage("OnTriggerExit", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
			contacts = now;
		}

		static Collision Contact(Collider other, Vector3 point, Vector3 normal)
		{
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
		}
	}
}
