// A plain stand-in for the Unity engine: no physics engine. Rays and overlaps find nothing, as over an empty world;
// a Rigidbody's velocity moves its transform each fixed step.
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
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
	}
}
