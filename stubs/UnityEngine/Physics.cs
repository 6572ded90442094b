// Stands in for the Unity engine: physics bodies, colliders, rays and the overlap query. Nothing is
// simulated; a body keeps the velocity that forces give it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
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

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { velocity += force * (0.02f / mass); }

		// The push falls off linearly to nothing at the radius, and is lifted by upwardsModifier.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			Vector3 dir = (away.normalized + new Vector3(0, upwardsModifier / Mathf.Max(explosionForce, 1f), 0)).normalized;
			AddForce(dir * explosionForce * (1f - distance / explosionRadius));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	// No geometry is simulated: a sphere holds the colliders whose objects lie within it, and a ray
	// hits nothing.
	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in EngineHost.objects)
				if (go.live && (go.transform.position - position).magnitude <= radius)
					foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) found.Add(col);
			return found.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
	}
}
