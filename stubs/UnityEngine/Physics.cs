// Stands in for the Unity engine: physics bodies. Nothing is simulated; a body keeps the velocity that forces give it.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	// Takes the mesh of its object's MeshFilter unless one is given.
	public class MeshCollider : Collider
	{
		Mesh _shared_mesh;
		public Mesh sharedMesh { get { return _shared_mesh ?? GetComponent<MeshFilter>()?.sharedMesh; } set { _shared_mesh = value; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;

		public void AddForce(Vector3 force) { velocity += force * (0.02f / mass); }
	}
}
