// Stands in for the Unity engine: meshes, renderers, materials, cameras and GL. Nothing is drawn; each keeps the values it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[] _triangles = new int[0];
		BoneWeight[] _bone_weights = new BoneWeight[0];
		Matrix4x4[] _bindposes = new Matrix4x4[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])_bone_weights.Clone(); } set { _bone_weights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = (Matrix4x4[])value.Clone(); } }

		public void Clear()
		{
			_vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0]; _triangles = new int[0];
			_bone_weights = new BoneWeight[0];
		}

		// Each vertex normal is the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3)
			{
				int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
				Vector3 face = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			_normals = n;
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;

		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones;
		public Mesh sharedMesh;
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh sharedMesh;

		// As in Unity, the first read gives this object its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (_mesh == null) _mesh = sharedMesh != null ? (Mesh)Instantiate(sharedMesh) : new Mesh();
				return _mesh;
			}
			set { _mesh = value; sharedMesh = value; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleSystem : Component { }

	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void Vertex(Vector3 v) { }
		public static void Color(Color c) { }
		public static void End() { }
	}
}
