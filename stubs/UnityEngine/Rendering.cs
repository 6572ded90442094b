// Stands in for the Unity engine: meshes, renderers, materials, cameras and GL. Nothing is drawn; each keeps the values it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		BoneWeight[] _bone_weights = new BoneWeight[0];
		Matrix4x4[] _bindposes = new Matrix4x4[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		/// <summary>
		/// Indices are stored without a bounds check against the vertex count, unlike Unity, which
		/// rejects triangles that reference vertices past the end and logs an error.
		/// </summary>
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])_bone_weights.Clone(); } set { _bone_weights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = (Matrix4x4[])value.Clone(); } }

		public void Clear()
		{
			_vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0]; _triangles = new int[0]; _colors = new Color[0];
			_bone_weights = new BoneWeight[0];
		}

		/// <summary>
		/// The body is empty; in Unity this only hints that the mesh will be updated often, so no
		/// mesh data differs here.
		/// </summary>
		public void MarkDynamic() { }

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
		/// <summary>
		/// This always returns a new shader carrying the name, even for names that match no shader,
		/// unlike Unity, which gives null when no shader by that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	// Keeps its pixels (row 0 at the bottom, as in Unity); ReadPixels of the screen, where nothing is rendered, gives blank pixels,
	// and logs Unity's error when the frame is not drawn yet.
	public class Texture2D : Texture
	{
		Color[] pixels;
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The format and mipmap arguments are ignored, because pixels are always kept as Color
		/// values with no mipmap chain, while Unity uses both to choose how the texture is stored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }

		// Reads an 8-bit RGB or RGBA PNG, as EncodeToPNG writes them.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 33 || data[1] != 'P') return false;
			int w = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), h = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			int bpp = data[25] == 6 ? 4 : 3;
			System.IO.MemoryStream idat = new System.IO.MemoryStream();
			for (int pos = 8; pos + 8 <= data.Length;)
			{
				int len = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(pos));
				if (System.Text.Encoding.ASCII.GetString(data, pos + 4, 4) == "IDAT") idat.Write(data, pos + 8, len);
				pos += len + 12;
			}
			idat.Position = 0;
			byte[] raw;
			using (System.IO.MemoryStream outs = new System.IO.MemoryStream())
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionMode.Decompress)) { zs.CopyTo(outs); raw = outs.ToArray(); }
			Resize(w, h);
			int stride = w * bpp;
			byte[] prev = new byte[stride], row = new byte[stride];
			for (int y = 0; y < h; y++)
			{
				int f = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, row, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? row[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					row[i] = (byte)(row[i] + add);
				}
				for (int x = 0; x < w; x++)
					pixels[(h - 1 - y) * w + x] = new Color(row[x * bpp] / 255f, row[x * bpp + 1] / 255f, row[x * bpp + 2] / 255f, bpp == 4 ? row[x * bpp + 3] / 255f : 1f);
				byte[] t = prev; prev = row; row = t;
			}
			return true;
		}

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			if (!EngineHost.drawn) Debug.LogError("ReadPixels was called to read pixels from system frame buffer, while not inside drawing frame.");
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					pixels[(destY + y) * width + destX + x] = Color.black;
		}

		public void Apply() { }

		// An 8-bit RGBA PNG, rows written from the top.
		public byte[] EncodeToPNG()
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)(Mathf.Clamp01(v) * 255f + 0.5f));
				}
			}
			System.IO.MemoryStream z = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 6;
			png_chunk(png, "IHDR", header);
			png_chunk(png, "IDAT", z.ToArray());
			png_chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void png_chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(len, data.Length);
			s.Write(len);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			uint c = 0xffffffff;
			foreach (byte b in body)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
			}
			System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(crc, c ^ 0xffffffff);
			s.Write(crc);
		}
	}

	public class GUISkin : Object { }

	public class Sprite : Object { }

	public class LightProbes : Object { }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.white;
	}

	// Art that is not in this repository: each asset asked for is a blank placeholder of its type.
	public static class Resources
	{
		/// <summary>
		/// This never returns null: a path that names no asset still yields a new object of the
		/// requested type, unlike Unity, which gives null when nothing is found at the path.
		/// </summary>
		public static Object Load(string path, System.Type systemTypeInstance)
		{
			Object o = (Object)Activator.CreateInstance(systemTypeInstance);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}

		// A sheet of 16 x 16 cells, the size of the game's block atlas (ChunkMaker.TEXTURE_WI).
		public static Object[] LoadAll(string path, System.Type systemTypeInstance)
		{
			return Enumerable.Range(0, 256).Select(i => Load(path + "/" + path + "_" + i, systemTypeInstance)).ToArray();
		}
	}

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

		/// <summary>
		/// Unity's material getter gives this renderer its own copy of the shared material; here
		/// material and sharedMaterial read the same field, so a change made through material also
		/// shows through sharedMaterial and through any other renderer given the same material.
		/// </summary>
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		public Material sharedMaterial { get { return _material; } set { _material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones;
		public Mesh sharedMesh;
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh sharedMesh;

		// As in Unity, the first read gives this object its own copy of the shared mesh, which is then its shared mesh.
		public Mesh mesh
		{
			get
			{
				if (_mesh == null) sharedMesh = _mesh = sharedMesh != null ? (Mesh)Instantiate(sharedMesh) : new Mesh();
				return _mesh;
			}
			set { _mesh = value; sharedMesh = value; }
		}
	}

	// A perspective camera: the projection math is real, nothing is drawn.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3(0.5f + p.x / (p.z * h * aspect) * 0.5f, 0.5f + p.y / (p.z * h) * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360);
			return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * position.z * h * aspect, (position.y - 0.5f) * 2f * position.z * h, position.z));
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleSystem : Component { }

	// Immediate-mode GUI: nothing is drawn and no button is ever clicked.
	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin;
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	/// <summary>
	/// Each call has an empty body, so nothing is drawn, whereas Unity draws the immediate-mode
	/// lines given between Begin and End.
	/// </summary>
	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void Vertex(Vector3 v) { }
		public static void Color(Color c) { }
		public static void End() { }
	}
}
