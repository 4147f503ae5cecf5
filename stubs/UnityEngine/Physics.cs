// Stand-in for the Unity engine: ray and point tests against the box colliders of the live objects (no simulation).
using System;
using System.Linq;

namespace UnityEngine
{
	// a ray against a box in the collider's local space; t is along the world ray (an affine map keeps it)
	static class BoxCast
	{
		internal static bool Hit(Transform t, Vector3 center, Vector3 size, Vector3 origin, Vector3 dir, out float enter)
		{
			Vector3 o = t.InverseTransformPoint(origin), d = t.InverseTransformPoint(origin + dir) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 }, hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < lo[i] || os[i] > hi[i]) { enter = 0f; return false; } continue; }
				float a = (lo[i] - os[i]) / ds[i], b = (hi[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(a, b)); tmax = Math.Min(tmax, Math.Max(a, b));
			}
			enter = Math.Max(0f, tmin);
			return tmax >= enter;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float enter) { enter = 0f; return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override bool Raycast(Vector3 origin, Vector3 dir, out float enter) { return BoxCast.Hit(transform, center, size, origin, dir, out enter); }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (c.enabled && c.Raycast(ray.origin, ray.direction, out d) && (hitInfo.collider == null || d < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider2D : Component
	{
		public bool enabled { get; set; } = true;
		public Vector2 offset { get; set; }
		internal virtual bool Raycast(Vector2 origin, Vector2 dir, out float enter) { enter = 0f; return false; }
		public bool OverlapPoint(Vector2 point) { float d; return Raycast(point, Vector2.zero, out d); }
	}
	/// <summary>A box in the object's local x/y plane (scaled and turned with it).</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override bool Raycast(Vector2 origin, Vector2 dir, out float enter)
		{
			return BoxCast.Hit(transform, offset, new Vector3(size.x, size.y, float.PositiveInfinity), origin, dir, out enter);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		static Collider2D[] Live() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray(); }
		/// <summary>An enabled collider of an active object holding the point (the nearest to the camera, i.e. the lowest z).</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Live().Where(c => c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
		/// <summary>The first collider along the ray; one that holds the origin is hit at distance 0.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Vector2 dir = direction.normalized;
			var hit = new RaycastHit2D();
			foreach (Collider2D c in Live())
			{
				float d;
				if (c.Raycast(origin, dir, out d) && (hit.collider == null || d < hit.distance || (d == hit.distance && c.transform.position.z < hit.collider.transform.position.z)))
					hit = new RaycastHit2D { collider = c, distance = d, point = origin + dir * d };
			}
			return hit;
		}
	}
}
