// Stand-in for the Unity engine's physics: bodies hold their settings; casts hit nothing.
namespace UnityEngine
{
	public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component { public bool isTrigger, enabled = true; }
	public class BoxCollider : Collider { public Vector3 center, size; }
	public class SphereCollider : Collider { public Vector3 center; public float radius; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius, height; }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag;
		public bool useGravity = true, isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) { velocity += m == ForceMode.Impulse ? f / mass : m == ForceMode.VelocityChange ? f : f * Time.deltaTime / mass; }
		public bool SweepTest(Vector3 dir, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static RaycastHit[] RaycastAll(Vector3 from, Vector3 dir, float dist) { return new RaycastHit[0]; }
		public static RaycastHit[] CapsuleCastAll(Vector3 a, Vector3 b, float r, Vector3 dir, float dist) { return new RaycastHit[0]; }
		public static bool Raycast(Vector3 from, Vector3 dir, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
	}
}
