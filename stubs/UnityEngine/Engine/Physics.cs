// Stand-in for UnityEngine (Unity engine): colliders, rigidbodies and the Physics queries. Nothing is
// simulated; the queries test rays, lines and spheres against the enabled colliders of active
// objects, each an oriented box through its transform (a capsule or character controller by its
// bounding box, a mesh collider by its mesh's bounds). Triggers are hit, as by Unity's default.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_collider; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The box in the collider's local space; false when there is nothing to hit.
		internal virtual bool Box(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override bool Box(out Vector3 c, out Vector3 s) { c = center; s = size; return true; }
	}

	// Upright (along y), centered on its object.
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override bool Box(out Vector3 c, out Vector3 s) { c = Vector3.zero; float d = radius * 2f; s = new Vector3(d, Mathf.Max(height, d), d); return true; }
	}

	// Unity's default controller: an upright capsule of radius 0.5 and height 2.
	public class CharacterController : Collider
	{
		internal override bool Box(out Vector3 c, out Vector3 s) { c = Vector3.zero; s = new Vector3(1f, 2f, 1f); return true; }
		// Moves by the given offset; the stand-in does not stop at colliders.
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override bool Box(out Vector3 c, out Vector3 s)
		{
			Bounds b = sharedMesh != null ? sharedMesh.bounds : default(Bounds);
			c = b.center; s = b.size;
			return sharedMesh != null;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
	}

	public static class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, false), out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, 0f, maxDistance, layerMask, false).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return First(Cast(start, end - start, 0f, (end - start).magnitude, layerMask, false), out hitInfo);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(Cast(origin, direction, radius, maxDistance, layerMask, false), out hitInfo);
		}

		// Colliders the sphere overlaps where it starts come back at distance 0 with a zero point, as in Unity.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius) { return CheckSphere(position, radius, DefaultRaycastLayers); }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).Any(c => Overlaps(c, position, radius));
		}

		private static bool First(List<RaycastHit> hits, out RaycastHit hit)
		{
			hit = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		private static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		// Hits along origin + t * direction for t in [0, maxDistance], nearest first; the ray is
		// widened by radius. A box the start lies in is no hit unless keepStartOverlaps.
		private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool keepStartOverlaps)
		{
			var hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f) return hits;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders(layerMask))
			{
				if (!c.Box(out Vector3 center, out Vector3 size)) continue;
				bool hit = HitBox(c.transform, center, size, origin, dir, radius, out float dist, out Vector3 normal, out bool inside);
				if (inside)
				{
					if (keepStartOverlaps) hits.Add(new RaycastHit { m_collider = c, distance = 0f, point = Vector3.zero, normal = -dir });
					continue;
				}
				if (!hit || dist > maxDistance) continue;
				hits.Add(new RaycastHit { m_collider = c, distance = dist, normal = normal, point = origin + dir * dist - normal * radius });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Slab test in the collider's local space: a point's ray parameter is the same there, since
		// the map is affine. The box is grown by radius, measured in local units along each axis.
		private static bool HitBox(Transform t, Vector3 center, Vector3 size, Vector3 origin, Vector3 dir, float radius, out float dist, out Vector3 normal, out bool inside)
		{
			Matrix4x4 toLocal = t.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(origin), d = toLocal.MultiplyVector(dir);
			Vector3 scale = t.lossyScale;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0; float sign = 0f;
			dist = 0f; normal = Vector3.zero; inside = true;
			for (int i = 0; i < 3; i++)
			{
				float half = Mathf.Abs(size[i]) * 0.5f + (scale[i] != 0f ? radius / Mathf.Abs(scale[i]) : 0f);
				float lo = center[i] - half, hi = center[i] + half;
				if (o[i] < lo || o[i] > hi) inside = false;
				if (Mathf.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
			}
			if (inside || tmin > tmax || tmin < 0f) return false;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			dist = tmin;
			normal = t.TransformDirection(n).normalized;
			return true;
		}

		private static bool Overlaps(Collider c, Vector3 position, float radius)
		{
			if (!c.Box(out Vector3 center, out Vector3 size)) return false;
			Transform t = c.transform;
			Vector3 p = t.InverseTransformPoint(position), closest = p;
			for (int i = 0; i < 3; i++) closest[i] = Mathf.Clamp(p[i], center[i] - Mathf.Abs(size[i]) * 0.5f, center[i] + Mathf.Abs(size[i]) * 0.5f);
			return (t.TransformPoint(closest) - position).sqrMagnitude <= radius * radius;
		}
	}
}
