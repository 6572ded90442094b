// Stands in for the Unity engine: physics bodies, colliders, rays and the overlap query. Nothing is
// simulated; a body keeps the velocity that forces give it.
using System;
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

	// A sphere holds the colliders whose objects lie within it. A ray meets the enabled colliders that
	// are not triggers: a sphere by its radius about its object, a capsule by its center, height and
	// radius along its object's up, a mesh collider by the front faces of its mesh's triangles; a ray
	// that starts inside a sphere or capsule does not hit it.
	public static class Physics
	{
		const float none = float.PositiveInfinity;

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in EngineHost.objects)
				if (go.live && (go.transform.position - position).magnitude <= radius)
					foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) found.Add(col);
			return found.ToArray();
		}

		// All layers but Ignore Raycast.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, ~(1 << 2)); }

		// The nearest collider on the layer mask that the ray meets within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = distance };
			foreach (GameObject go in EngineHost.objects)
				if (go.live && (layerMask & 1 << go.layer) != 0)
					foreach (Component c in go.components)
					{
						if (!(c is Collider col) || !col.enabled || col.destroyed || col.isTrigger) continue;
						float t = enter(col, ray);
						if (t <= hitInfo.distance) { hitInfo.distance = t; hitInfo.collider = col; }
					}
			if (!hitInfo.collider) { hitInfo = new RaycastHit(); return false; }
			hitInfo.point = ray.origin + ray.direction * hitInfo.distance;
			return true;
		}

		// How far along the ray it enters the collider's shape (infinity when it does not).
		static float enter(Collider col, Ray ray)
		{
			Transform t = col.transform;
			if (col is SphereCollider s) return enter_capsule(ray, t.position, t.position, s.radius);
			if (col is CapsuleCollider c)
			{
				Vector3 mid = t.TransformPoint(c.center), half = t.up * Math.Max(0f, c.height / 2f - c.radius);
				return enter_capsule(ray, mid - half, mid + half, c.radius);
			}
			Mesh mesh = (col as MeshCollider)?.sharedMesh;
			if (mesh == null) return none;
			Vector3[] v = mesh.vertices;
			int[] tri = mesh.triangles;
			Matrix4x4 m = t.localToWorldMatrix;
			float best = none;
			for (int i = 0; i + 2 < tri.Length; i += 3)
				best = Math.Min(best, enter_triangle(ray, m.MultiplyPoint3x4(v[tri[i]]), m.MultiplyPoint3x4(v[tri[i + 1]]), m.MultiplyPoint3x4(v[tri[i + 2]])));
			return best;
		}

		// The points within r of the segment ab: its end spheres and the side between them.
		static float enter_capsule(Ray ray, Vector3 a, Vector3 b, float r)
		{
			float len = (b - a).magnitude;
			Vector3 u = len > 0f ? (b - a) / len : Vector3.zero, w = ray.origin - a;
			if ((w - u * Math.Clamp(Vector3.Dot(w, u), 0f, len)).magnitude <= r) return none;
			float best = Math.Min(enter_sphere(ray, a, r), enter_sphere(ray, b, r));
			Vector3 v2 = ray.direction - u * Vector3.Dot(ray.direction, u), w2 = w - u * Vector3.Dot(w, u);
			float A = v2.sqrMagnitude, B = Vector3.Dot(w2, v2), disc = B * B - A * (w2.sqrMagnitude - r * r);
			if (A < 1e-9f || disc < 0f) return best;
			float side = (-B - MathF.Sqrt(disc)) / A, along = Vector3.Dot(w + ray.direction * side, u);
			return side >= 0f && along >= 0f && along <= len ? Math.Min(best, side) : best;
		}

		static float enter_sphere(Ray ray, Vector3 center, float r)
		{
			Vector3 w = ray.origin - center;
			float B = Vector3.Dot(w, ray.direction), disc = B * B - (w.sqrMagnitude - r * r);
			float t = disc < 0f ? -1f : -B - MathF.Sqrt(disc);
			return t < 0f ? none : t;
		}

		// The front of the triangle abc (its corners clockwise as seen), as a mesh collider is hit.
		static float enter_triangle(Ray ray, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
			float det = Vector3.Dot(e1, p);
			if (det < 1e-12f) return none;
			float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
			return u < 0f || v < 0f || u + v > 1f || t < 0f ? none : t;
		}
	}
}
