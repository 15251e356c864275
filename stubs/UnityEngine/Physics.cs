// Stand-in for Unity's engine (UnityEngine): colliders and ray casts, computed for boxes and meshes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// The base class gives a zero-size box at the transform's position in this stub, while
		/// Unity gives the world-space box around the collider.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			Vector3 n;
			if (!enabled || !gameObject.activeInHierarchy || !Intersect(ray, out d, out n) || d > maxDistance)
				return false;
			hitInfo.point = ray.GetPoint(d);
			hitInfo.normal = n;
			hitInfo.distance = d;
			hitInfo.collider = this;
			return true;
		}
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.zero; return false; }

		// Ray against triangles given in world space.
		internal static bool RayTriangle(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t)
		{
			t = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			// Taking the absolute determinant lets triangles be hit from either side, while
			// Unity's ray casts against a mesh collider miss back faces.
			if (Math.Abs(det) < 1e-8f) return false;
			float inv = 1f / det;
			Vector3 s = ray.origin - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(ray.direction, q) * inv;
			if (v < 0 || u + v > 1) return false;
			t = Vector3.Dot(e2, q) * inv;
			return t >= 0;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }

		// Slab test in the box's own space.
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 h = size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			// A ray starting inside the box hits at distance 0 here, while Unity's ray casts do
			// not report a collider that contains the ray's origin.
			float tl = tmin >= 0 ? tmin : 0;
			Vector3 hit = transform.TransformPoint(o + d * tl + center);
			distance = Vector3.Distance(ray.origin, hit);
			Vector3 ln = Vector3.zero;
			if (axis >= 0) ln[axis] = d[axis] > 0 ? -1 : 1;
			normal = transform.TransformDirection(ln);
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// This is only stored, so rays still test every triangle, whereas Unity casts against a
		/// convex mesh collider's hull.
		/// </summary>
		public bool convex { get; set; }

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = float.MaxValue;
			normal = Vector3.zero;
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] tri = sharedMesh.triangles;
			bool found = false;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(v[tri[i]]), b = transform.TransformPoint(v[tri[i + 1]]), c = transform.TransformPoint(v[tri[i + 2]]);
				float t;
				if (RayTriangle(ray, a, b, c, out t) && t < distance)
				{
					distance = t;
					normal = Vector3.Cross(b - a, c - a).normalized;
					found = true;
				}
			}
			return found;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r, disc = b * b - cc;
			if (disc < 0) return false;
			float t = -b - (float)Math.Sqrt(disc);
			// From inside the sphere the far surface is hit, while Unity reports no hit for a ray
			// starting inside the collider.
			if (t < 0) t = -b + (float)Math.Sqrt(disc);
			if (t < 0) return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		// The nearest hit among the enabled colliders of active objects on the masked layers.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.GetComponents(typeof(Collider)))
				{
					RaycastHit h;
					if (((Collider)c).Raycast(ray, out h, maxDistance) && (!found || h.distance < hitInfo.distance))
					{
						hitInfo = h;
						found = true;
					}
				}
			}
			return found;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.GetComponents(typeof(Collider)))
				{
					RaycastHit h;
					if (((Collider)c).Raycast(ray, out h, maxDistance)) hits.Add(h);
				}
			}
			return hits.ToArray();
		}
	}
}
