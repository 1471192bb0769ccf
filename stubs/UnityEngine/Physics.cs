// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// rays, planes, bounds, layers, colliders and Physics.Raycast against the scene's box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 rayOrigin;
		Vector3 rayDirection;

		public Ray(Vector3 _origin, Vector3 _direction)
		{
			rayOrigin = _origin;
			rayDirection = _direction.normalized;
		}

		public Vector3 origin
		{
			get { return rayOrigin; }
			set { rayOrigin = value; }
		}

		public Vector3 direction
		{
			get { return rayDirection; }
			set { rayDirection = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return rayOrigin + rayDirection * distance;
		}

		public override string ToString()
		{
			return string.Format("Origin: {0}, Dir: {1}", rayOrigin, rayDirection);
		}
	}

	public struct RaycastHit
	{
		internal Vector3 hitPoint;
		internal Vector3 hitNormal;
		internal float hitDistance;
		internal Collider hitCollider;

		public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
		public Vector3 normal { get { return hitNormal; } set { hitNormal = value; } }
		public float distance { get { return hitDistance; } set { hitDistance = value; } }
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	public struct Plane
	{
		Vector3 planeNormal;
		float planeDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			planeNormal = inNormal.normalized;
			planeDistance = -Vector3.Dot(planeNormal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			planeNormal = inNormal.normalized;
			planeDistance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			planeNormal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
			planeDistance = -Vector3.Dot(planeNormal, a);
		}

		public Vector3 normal { get { return planeNormal; } set { planeNormal = value; } }
		public float distance { get { return planeDistance; } set { planeDistance = value; } }

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
		{
			planeNormal = inNormal.normalized;
			planeDistance = -Vector3.Dot(planeNormal, inPoint);
		}

		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(planeNormal, point) + planeDistance;
		}

		public bool GetSide(Vector3 point)
		{
			return GetDistanceToPoint(point) > 0f;
		}

		// enter: the distance along the ray to the plane (negative when the plane is behind; 0 when parallel)
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, planeNormal);
			float ndot = -Vector3.Dot(ray.origin, planeNormal) - planeDistance;
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}

	public struct Bounds
	{
		Vector3 boundsCenter;
		Vector3 boundsExtents;

		public Bounds(Vector3 _center, Vector3 _size)
		{
			boundsCenter = _center;
			boundsExtents = _size * 0.5f;
		}

		public Vector3 center { get { return boundsCenter; } set { boundsCenter = value; } }
		public Vector3 extents { get { return boundsExtents; } set { boundsExtents = value; } }
		public Vector3 size { get { return boundsExtents * 2f; } set { boundsExtents = value * 0.5f; } }
		public Vector3 min { get { return boundsCenter - boundsExtents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return boundsCenter + boundsExtents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 _min, Vector3 _max)
		{
			boundsExtents = (_max - _min) * 0.5f;
			boundsCenter = _min + boundsExtents;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public bool Contains(Vector3 point)
		{
			Vector3 a = min, b = max;
			return point.x >= a.x && point.y >= a.y && point.z >= a.z && point.x <= b.x && point.y <= b.y && point.z <= b.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Max(min, Vector3.Min(max, point));
		}

		public bool IntersectRay(Ray ray)
		{
			float d;
			Vector3 n;
			return Physics.RayBox(ray.origin, ray.direction, min, max, true, out d, out n);
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 n;
			return Physics.RayBox(ray.origin, ray.direction, min, max, true, out distance, out n);
		}

		public static bool operator ==(Bounds a, Bounds b) { return a.center == b.center && a.extents == b.extents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
		public override bool Equals(object other) { return other is Bounds && this == (Bounds)other; }
		public override int GetHashCode() { return boundsCenter.GetHashCode() ^ (boundsExtents.GetHashCode() << 2); }
		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", boundsCenter, boundsExtents); }

		// the world box holding a local box under a matrix
		internal static Bounds Transformed(Bounds local, Matrix4x4 m)
		{
			Vector3 c = m.MultiplyPoint3x4(local.center);
			Vector3 e = local.extents;
			Vector3 ext = new Vector3(
				Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
				Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
				Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
			Bounds b = new Bounds();
			b.center = c;
			b.extents = ext;
			return b;
		}
	}

	public struct LayerMask
	{
		// layer names by number; the built-in ones, the rest set by the scene
		public static string[] layerNames = new string[] {
			"Default", "TransparentFX", "Ignore Raycast", string.Empty, "Water", "UI", string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < layerNames.Length; i++)
				if (layerNames[i] == layerName) return i;
			return -1;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= layerNames.Length) return string.Empty;
			return layerNames[layer] ?? string.Empty;
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) m |= 1 << l;
			}
			return m;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		// the box (in the transform's local space) a ray is tested against
		internal virtual bool LocalBox(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				if (!LocalBox(out min, out max)) return new Bounds(transform.position, Vector3.zero);
				Bounds local = new Bounds();
				local.SetMinMax(min, max);
				return Bounds.Transformed(local, transform.localToWorldMatrix);
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || destroyed) return false;
			Vector3 min, max;
			if (!LocalBox(out min, out max)) return false;
			Matrix4x4 toWorld = transform.localToWorldMatrix;
			Matrix4x4 toLocal = toWorld.inverse;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
			Vector3 d = toLocal.MultiplyVector(ray.direction);
			float t;
			Vector3 localNormal;
			if (!Physics.RayBox(o, d, min, max, false, out t, out localNormal)) return false;
			Vector3 worldPoint = toWorld.MultiplyPoint3x4(o + d * t);
			float dist = Vector3.Distance(ray.origin, worldPoint);
			if (dist > maxDistance) return false;
			// normals go by the inverse transpose
			Vector3 n = new Vector3(
				toLocal.m00 * localNormal.x + toLocal.m10 * localNormal.y + toLocal.m20 * localNormal.z,
				toLocal.m01 * localNormal.x + toLocal.m11 * localNormal.y + toLocal.m21 * localNormal.z,
				toLocal.m02 * localNormal.x + toLocal.m12 * localNormal.y + toLocal.m22 * localNormal.z);
			hitInfo.hitPoint = worldPoint;
			hitInfo.hitNormal = n.normalized;
			hitInfo.hitDistance = dist;
			hitInfo.hitCollider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool LocalBox(out Vector3 min, out Vector3 max)
		{
			Vector3 half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
			min = center - half;
			max = center + half;
			return true;
		}
	}

	// tested as the box of its mesh's bounds
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		/// <summary>
		/// A ray against this stub's MeshCollider only meets the axis-aligned box of the mesh's
		/// bounds, and convex is never read, unlike Unity, which tests the mesh's triangles, or its
		/// convex hull when convex is set.
		/// </summary>
		internal override bool LocalBox(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			if (sharedMesh == null) return false;
			Bounds b = sharedMesh.bounds;
			min = b.min;
			max = b.max;
			return true;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		// Slab test. With allowInside a ray starting inside the box hits at 0; otherwise it misses.
		internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, bool allowInside, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axisMin = -1;
			float signMin = 0f;
			for (int a = 0; a < 3; a++)
			{
				float oa = o[a], da = d[a], lo = min[a], hi = max[a];
				if (Mathf.Abs(da) < 1E-12f)
				{
					if (oa < lo || oa > hi) return false;
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tmin) { tmin = t1; axisMin = a; signMin = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			if (tmin < 0f || axisMin < 0)
			{
				if (!allowInside) return false;
				distance = 0f;
				return true;
			}
			distance = tmin;
			Vector3 n = Vector3.zero;
			n[axisMin] = signMin;
			normal = n;
			return true;
		}

		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components.ToArray())
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					RaycastHit hit;
					if (col.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool Nearest(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Nearest(new Ray(origin, direction), out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Nearest(new Ray(origin, direction), out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Nearest(new Ray(origin, direction), out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Nearest(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Nearest(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Nearest(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Nearest(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Nearest(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Nearest(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Nearest(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Nearest(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Nearest(ray, out hitInfo, maxDistance, layerMask); }
	}
}
