// Stand-in for the Unity engine's physics: bodies hold their settings; casts hit nothing.
namespace UnityEngine
{
	public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collider : Component { public bool isTrigger; }
	public class SphereCollider : Collider { public float radius; }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Acceleration falls to the Force branch and divides by mass; Unity's Acceleration ignores
		/// mass.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) { velocity += m == ForceMode.Impulse ? f / mass : m == ForceMode.VelocityChange ? f : f * Time.deltaTime / mass; }
		public bool SweepTest(Vector3 dir, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static RaycastHit[] RaycastAll(Vector3 from, Vector3 dir, float dist) { return new RaycastHit[0]; }
		public static RaycastHit[] CapsuleCastAll(Vector3 a, Vector3 b, float r, Vector3 dir, float dist) { return new RaycastHit[0]; }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
	}
}
