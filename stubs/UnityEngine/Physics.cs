// Stands in for the Unity engine: physics bodies. Nothing is simulated; a body keeps the velocity that forces give it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;

		public void AddForce(Vector3 force) { velocity += force * (0.02f / mass); }
	}
}
