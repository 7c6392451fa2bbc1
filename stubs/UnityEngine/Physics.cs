// A plain stand-in for the Unity engine: no physics engine. Rays and overlaps find nothing, as over an empty world;
// a Rigidbody's velocity moves its transform each fixed step; box colliders that overlap send trigger messages (Player).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public RigidbodyInterpolation interpolation;
		public Vector3 centerOfMass;
		public float sleepVelocity;
		public float sleepAngularVelocity;

		// A force acts for one fixed step: velocity changes by force / mass * step.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			if (explosionRadius > 0f && d.magnitude > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - d.magnitude / explosionRadius : 1f;
			if (!isKinematic)
				velocity += d.normalized * (explosionForce * falloff / mass * Time.fixedDeltaTime);
		}
		public void AddRelativeTorque(float x, float y, float z)
		{
			if (!isKinematic)
				angularVelocity += transform.TransformDirection(new Vector3(x, y, z)) * (Time.fixedDeltaTime / mass);
		}

		// One fixed step: the velocities move and turn the transform (no gravity, no collisions).
		internal void Step(float dt)
		{
			if (isKinematic)
				return;
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody it moves with: its own object's or the nearest parent's.
		internal Rigidbody AttachedBody()
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
				if (t.rigidbody != null)
					return t.rigidbody;
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		// Whether two world boxes (their half axes, the second's centre d from the first's) overlap: no axis of either
		// box, nor a cross product of two of their axes, separates them.
		internal static bool Overlap(Vector3[] a, Vector3[] b, Vector3 d)
		{
			if (d.magnitude > Reach(a) + Reach(b))
				return false;
			List<Vector3> axes = new List<Vector3>(a);
			axes.AddRange(b);
			foreach (Vector3 u in a)
				foreach (Vector3 v in b)
					axes.Add(Vector3.Cross(u, v));
			foreach (Vector3 axis in axes)
				if (axis.sqrMagnitude > 1e-9f && Mathf.Abs(Vector3.Dot(d, axis)) > Reach(a, axis) + Reach(b, axis))
					return false;
			return true;
		}
		// The box's half axes in the world, centred on its transform.
		internal Vector3[] HalfAxes()
		{
			Vector3 c = transform.position;
			return new Vector3[] {
				transform.TransformPoint(new Vector3(size.x / 2f, 0f, 0f)) - c,
				transform.TransformPoint(new Vector3(0f, size.y / 2f, 0f)) - c,
				transform.TransformPoint(new Vector3(0f, 0f, size.z / 2f)) - c };
		}
		// How far the box reaches from its centre along the axis (along any axis, with none).
		static float Reach(Vector3[] halfAxes, Vector3? axis = null)
		{
			float r = 0f;
			foreach (Vector3 h in halfAxes)
				r += axis.HasValue ? Mathf.Abs(Vector3.Dot(h, axis.Value)) : h.magnitude;
			return r;
		}
	}

	public class Collision
	{
	}
}
