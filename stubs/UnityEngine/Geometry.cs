// A plain stand-in for the Unity engine: Bounds, Plane, Ray and GeometryUtility.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	/// <summary>
	/// No constructor normalizes the normal here, as Unity's Plane constructors do, so
	/// GetDistanceToPoint gives a true distance only when a unit normal is set.
	/// </summary>
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
		public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }
	}

	public struct Ray
	{
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }
	}

	public static class GeometryUtility
	{
		// True when the box is not wholly behind any of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			for (int i = 0; i < planes.Length; i++)
			{
				Vector3 n = planes[i].normal;
				float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
				if (planes[i].GetDistanceToPoint(c) + r < 0f)
					return false;
			}
			return true;
		}
	}
}
