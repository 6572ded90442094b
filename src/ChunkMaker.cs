/*
 * Builds and maintains the render mesh for one cube of voxel blocks, and applies damage to the
 * blocks it holds. SetField walks a block array and a light array, both padded by one cell on
 * every side. For each cell it picks the faces that border lit space, darkens face corners next to
 * dark cells, and passes the cell to makeCube or makeFlowerObj. Those write into static scratch
 * buffers shared by every instance, and the used prefix is then copied into the mesh. select_uv
 * fills the static uv_textures with one atlas tile per face, and calcUVs turns a tile into texture
 * coordinates. block_obj_damage and rpc_block_change edit the chunk and raise need_update, and
 * LateUpdate rebuilds once per frame in objmode 5.
 */
using System;
using UnityEngine;

/// <summary>
/// All geometry passes through static arrays and static scratch values, so two instances must never
/// run SetField at the same time.
/// </summary>
[Serializable]
public class ChunkMaker : MonoBehaviour
{
	/// <summary>
	/// When set, Start puts it on the renderer; when null, the renderer's existing material is
	/// tinted white instead.
	/// </summary>
	public Material material;

	/// <summary>
	/// Values beyond those listed are also tested below: 5 turns on the per-frame rebuild and local
	/// block damage, 4 and 6 are left out of distance culling, and only 0 gets corner shading.
	/// </summary>
	public int objmode = 0; // 0 : 지형
	//objmode = 1 : 식물 // objmode = 2 : 물 // objmode = 3 : 다이나마이트 // objmode = 4 : 설계도 

	public Chunk chunk;
	/// <summary>
	/// Shared counter that each water instance (objmode 2) raises by 2 in Start and copies into
	/// this_digit, so water instances get 2, 4, 6 and so on in the order they start.
	/// </summary>
	[NonSerialized]
	
	public static int pub_digit = 0;
	private int this_digit;
	/// <summary>
	/// Cached in Awake; get_player_dis, check_dis_base_prop, force_int_pos and block_obj_damage
	/// read it, so they depend on Awake having run first.
	/// </summary>
	private Transform this_transform;

	/// <summary>
	/// Raised by block changes and cleared by LateUpdate, which folds any number of changes made in
	/// one frame into a single SetField call; only objmode 5 ever rebuilds from it.
	/// </summary>
	private bool need_update;

	/// <summary>
	/// Filled by makeCube for the current cell: the first vertex slot of each of the six faces,
	/// meaningful only for faces whose drawflag is set.
	/// </summary>
	public int[] startvis = new int[6];
	/// <summary>
	/// First triangle-index slot of each face, advancing by 6 per drawn face in face order 0 to 5.
	/// </summary>
	public int[] starttis = new int[6];

	/// <summary>
	/// Atlas width in pixels (256) over tile width (16) gives 16 tiles per row, so TEXTURE_WI is 16
	/// and unit is 1/16 = 0.0625 of the texture per tile.
	/// </summary>
	[NonSerialized]
	
	public static int TEXTURE_SIZE = 16 * 16;
	[NonSerialized]
	
	public static int TEXTURE_VOXEL_SIZE = 16; 
	[NonSerialized]
	
	public static int TEXTURE_WI = TEXTURE_SIZE / TEXTURE_VOXEL_SIZE; // 텍스처 폭의 타일 개수 
	[NonSerialized]
	
	public static float unit = 1 / (float)(TEXTURE_SIZE / TEXTURE_VOXEL_SIZE); // 타일 텍스처의 크기 
	/// <summary>
	/// Output of calcUVs as u min, v min, u max, v max of one tile; shared by all callers and
	/// overwritten on every call.
	/// </summary>
	[NonSerialized]
	
	public static float[] uvs = new float[4];

	/// <summary>
	/// Corner scratch for rotatable blocks. vec0 to vec3 are the face 0 corners and vec4 to vec7
	/// the face 1 corners in the same order, and the other four faces reuse them. Only the shape 1
	/// and shape 2 branches of makeCube assign them, so any other case keeps the corners left by an
	/// earlier block.
	/// </summary>
	[NonSerialized]public static Vector3 vec0;
	[NonSerialized]public static Vector3 vec1;
	[NonSerialized]public static Vector3 vec2;
	[NonSerialized]public static Vector3 vec3;
	[NonSerialized]public static Vector3 vec4;
	[NonSerialized]public static Vector3 vec5;
	[NonSerialized]public static Vector3 vec6;
	[NonSerialized]public static Vector3 vec7;

	/// <summary>
	/// sm + ss = 1, so shape 2 blocks become slabs 0.004 thick, running from sm to 1 or from 0 to
	/// ss along one axis.
	/// </summary>
	[NonSerialized]public static float sm = 0.996f;
	[NonSerialized]public static float ss = 0.004f;

	/// <summary>
	/// Scratch for the brighter of two face lights in makeCube's rotatable branch.
	/// </summary>
	[NonSerialized]
	
	public static short light_level = 0;

	/// <summary>
	/// Atlas tile index per face, written by select_uv and read through calcUVs. Face order is -z,
	/// +z, -x, +x, bottom, top, the same order used by drawflags, startvis and the lts blocks.
	/// </summary>
	[NonSerialized]
	public static int[] uv_textures = new int[6];

	/// <summary>
	/// Set when SetField adds a collider in modes 0, 1 and 5; check_dis_base_prop toggles it only
	/// when it is present.
	/// </summary>
	public MeshCollider m_collider;

	public float uvBase = 0;
	/// <summary>
	/// Assigned only in Start for water chunks; SetField works on its own local reference to the
	/// filter's mesh.
	/// </summary>
	public Mesh mesh;
	/// <summary>
	/// Set by the camera visibility callbacks and overwritten by check_deg. Beyond 350 units,
	/// check_dis_base_prop keeps the collider on only while this is true.
	/// </summary>
	bool is_visible = false;

	Material obj_material;

	/// <summary>
	/// Vertex count of the last build, 0 when the chunk turned out empty.
	/// </summary>
	public int maxvi;

	/// <summary>
	/// Recomputes the derived atlas constants from TEXTURE_SIZE and TEXTURE_VOXEL_SIZE in case
	/// those statics were changed, then caches the transform.
	/// </summary>
	void Awake()
	{
		unit = 1 / (float)(TEXTURE_SIZE / TEXTURE_VOXEL_SIZE);
		TEXTURE_WI = TEXTURE_SIZE / TEXTURE_VOXEL_SIZE;
		this_transform = transform;
	}

	/// <summary>
	/// Maps an atlas tile index to its UV rectangle: the column is i mod 16 and the row is i / 16
	/// counted from the top. Example i = 18: column 2, row 1, giving u from 0.126 to 0.1865 and v
	/// from 0.876 to 0.9365.
	/// </summary>
	public static void calcUVs(int i, float[] uvs)
	{
		int k = i % TEXTURE_WI;
		int t = i / TEXTURE_WI;

		// Pulling every edge in by g keeps sampling inside the tile; a 0.0625-wide tile becomes
		// 0.0605 wide.
		float g = 0.001f;	// un-uniform uv monkey-patch

		uvs[0] = k * unit + g;
		// Texture v runs upward, so row t from the top starts at 1 - (t + 1) * unit.
		uvs[1] = (1.0f - t * unit - unit) + g;
		uvs[2] = uvs[0] + unit - g - g;
		uvs[3] = uvs[1] + unit - g - g;
	}

	/// <summary>
	/// Turns a light level into the y value stored in vertex normals. Level 1 maps to 0 and each
	/// step adds 1/8, so 9 gives 1.0. Levels 0 and below give 0; corner shading can produce those
	/// by subtracting 2 twice from a low level, for example 3 becoming -1.
	/// </summary>
	public virtual float lightIndexToNormal(int i)
	{
		if (i > 0)
			return (i - 1) / 8f;
		else
			return 0;
	}

	/// <summary>
	/// Gray for vertex colors at level / 8, so level 4 gives 0.5 gray. Unlike lightIndexToNormal
	/// there is no offset of 1, and 0 or negative levels give black.
	/// </summary>
	public virtual Color lightIndexToColor(int i)
	{
		if (i > 0)
		{
			float f = i / 8f;
			return new Color(f, f, f);
		}
		else
			return Color.black;
	}

	/// <summary>
	/// Writes a plant as two crossed quads, one in the plane z = 0.5 and one in x = 0.5. It uses 8
	/// vertices from vi and 24 indices from ti, which are exactly the amounts SetField advances
	/// afterwards. All vertices share one light, and only the face 0 tile of the plant type is used
	/// for both quads.
	/// </summary>
	public virtual void makeFlowerObj(Vector3 basepos, Vector3[] vertices, Vector2[] uv, Vector3[] normals, int vi, int[] triangles, int ti, int objType, int light, short[] drawflags)
	{
		select_uv2((short)objType); // 꽃의 텍스처를 정함. 
		vertices[vi + 0] = basepos + new Vector3(0, 0, 0.5f);
		vertices[vi + 1] = basepos + new Vector3(1, 0, 0.5f);
		vertices[vi + 2] = basepos + new Vector3(1, 1, 0.5f);
		vertices[vi + 3] = basepos + new Vector3(0, 1, 0.5f);
		vertices[vi + 4] = basepos + new Vector3(0.5f, 0, 0);
		vertices[vi + 5] = basepos + new Vector3(0.5f, 0, 1);
		vertices[vi + 6] = basepos + new Vector3(0.5f, 1, 1);
		vertices[vi + 7] = basepos + new Vector3(0.5f, 1, 0);
		calcUVs(uv_textures[0], uvs);
		uv[vi + 0] = new Vector2(uvs[0], uvs[1]);
		uv[vi + 1] = new Vector2(uvs[2], uvs[1]);
		uv[vi + 2] = new Vector2(uvs[2], uvs[3]);
		uv[vi + 3] = new Vector2(uvs[0], uvs[3]);
		// The second quad reuses the first quad's UVs, so both show the whole tile.
		uv[vi + 4] = uv[vi + 0];
		uv[vi + 5] = uv[vi + 1];
		uv[vi + 6] = uv[vi + 2];
		uv[vi + 7] = uv[vi + 3];
		float ll = lightIndexToNormal(light);
		// Normals carry the light value in y rather than a surface direction.
		normals[vi + 0] = normals[vi + 1] = normals[vi + 2] = normals[vi + 3] = normals[vi + 4] = normals[vi + 5] = normals[vi + 6] = normals[vi + 7] = new Vector3(0, ll, 0);
		// Colors are written only under the same test that makes SetField copy them into the mesh.
		if (do_block_shadow())
		{
			Color color = lightIndexToColor(light);
			colors[vi + 0] = colors[vi + 1] = colors[vi + 2] = colors[vi + 3] = colors[vi + 4] = colors[vi + 5] = colors[vi + 6] = colors[vi + 7] = color;
		}
		// Each quad is listed twice with opposite windings, (0,2,1)/(0,3,2) and then
		// (0,1,2)/(0,2,3), so it shows from either side.
		triangles[ti+0] = vi+0;
		triangles[ti+1] = vi+2;
		triangles[ti+2] = vi+1;

		triangles[ti+3] = vi+0;
		triangles[ti+4] = vi+3;
		triangles[ti+5] = vi+2;

		triangles[ti+6] = vi+0;
		triangles[ti+7] = vi+1;
		triangles[ti+8] = vi+2;

		triangles[ti+9] = vi+0;
		triangles[ti+10] = vi+2;
		triangles[ti+11] = vi+3;


		// Same two-winding pattern for the second quad on vertices 4 to 7.
		triangles[ti+12] = vi+4;
		triangles[ti+13] = vi+6;
		triangles[ti+14] = vi+5;

		triangles[ti+15] = vi+4;
		triangles[ti+16] = vi+7;
		triangles[ti+17] = vi+6;

		triangles[ti+18] = vi+4;
		triangles[ti+19] = vi+5;
		triangles[ti+20] = vi+6;

		triangles[ti+21] = vi+4;
		triangles[ti+22] = vi+6;
		triangles[ti+23] = vi+7;
	}

	/// <summary>
	/// Writes the drawn faces of one cell into the shared buffers from vi and ti on, each face
	/// taking 4 vertices and 6 indices in face order. blockType carries a rotation in its
	/// ten-thousands digit (dig) above the type. Non-rotatable types become an sz by h by sz box;
	/// rotatable ones take corners from vec0 to vec7 chosen by block_shape and dig. The method may
	/// switch on extra drawflags, and the caller counts the flags only after this call returns.
	/// </summary>
	public virtual void makeCube(Vector3 basepos, Vector3[] vertices, Vector2[] uv, Vector3[] normals, int vi, int[] triangles, int ti, int blockType, short[] lights, short[] drawflags, float h, float sz)
	{
		int starti = vi;
		int startt = ti;
		// Example: 20005 gives dig = 2 and leaves type 5 after the modulo.
		int dig = (int)Mathf.Floor(blockType/10000);
		blockType %= 1000;

		

		// Slots are handed out in face order. A cell with faces 0, 3 and 5 drawn and vi = 100 gets
		// vertex starts 100, 104 and 108, and index starts ti, ti + 6 and ti + 12.
		for (int i = 0; i < 6; i++)
		{
			if (drawflags[i] != 0)
			{
				startvis[i] = starti;
				starttis[i] = startt;
				starti += 4;
				startt += 6;
			}
			else if (lordevan_block_util.is_rotatable(blockType))
			{
				// For rotatable types, every face except the bottom and the full side matched to
				// dig is drawn even when culling switched it off. The pairs are face 0 for dig 0,
				// face 1 for dig 2, face 2 for dig 1 and face 3 for dig 3. The flag is set in the
				// caller's array so its face count includes it.
				if (i == 4 || (i == 0 && dig == 0) || (i == 1 && dig == 2) || (i == 2 && dig == 1) || (i == 3 && dig == 3))
				 	continue;
				else {
					drawflags[i] = 1;
					startvis[i] = starti;
					starttis[i] = startt;
					starti += 4;
					startt += 6;
				}
			}
		}

		// Plain box: corners span 0 to sz on x and z and 0 to h on y, with one quad per flagged
		// face.
		if (!lordevan_block_util.is_rotatable(blockType))
		{
		if (drawflags[0] != 0)
		{
			vi = startvis[0];
			vertices[vi + 0] = basepos + new Vector3(0, 0, 0);
			vertices[vi + 1] = basepos + new Vector3(sz, 0, 0);
			vertices[vi + 2] = basepos + new Vector3(sz, h, 0);
			vertices[vi + 3] = basepos + new Vector3(0, h, 0);
		}

		if (drawflags[1] != 0)
		{
			vi = startvis[1];
			vertices[vi + 0] = basepos + new Vector3(0, 0, sz);
			vertices[vi + 1] = basepos + new Vector3(sz, 0, sz);
			vertices[vi + 2] = basepos + new Vector3(sz, h, sz);
			vertices[vi + 3] = basepos + new Vector3(0, h, sz);
		}

		if (drawflags[2] != 0)
		{
			vi = startvis[2];
			vertices[vi + 0] = basepos + new Vector3(0, 0, 0);
			vertices[vi + 1] = basepos + new Vector3(0, 0, sz);
			vertices[vi + 2] = basepos + new Vector3(0, h, sz);
			vertices[vi + 3] = basepos + new Vector3(0, h, 0);
		}

		if (drawflags[3] != 0)
		{
			vi = startvis[3];
			vertices[vi + 0] = basepos + new Vector3(sz, 0, 0);
			vertices[vi + 1] = basepos + new Vector3(sz, 0, sz);
			vertices[vi + 2] = basepos + new Vector3(sz, h, sz);
			vertices[vi + 3] = basepos + new Vector3(sz, h, 0);
		}

		if (drawflags[4] != 0)
		{
			vi = startvis[4];
			vertices[vi + 0] = basepos + new Vector3(0, 0, 0);
			vertices[vi + 1] = basepos + new Vector3(sz, 0, 0);
			vertices[vi + 2] = basepos + new Vector3(sz, 0, sz);
			vertices[vi + 3] = basepos + new Vector3(0, 0, sz);
		}

		if (drawflags[5] != 0)
		{
			vi = startvis[5];
			vertices[vi + 0] = basepos + new Vector3(0, h, 0);
			vertices[vi + 1] = basepos + new Vector3(sz, h, 0);
			vertices[vi + 2] = basepos + new Vector3(sz, h, sz);
			vertices[vi + 3] = basepos + new Vector3(0, h, sz);
		}
		}
		else
		{
			// Shape 1 keeps one side full and moves the two upper corners of the opposite side to
			// the cell's centre line (sz/2 and h/2). In objmode 4 it is always laid out as dig 3.
			if (lordevan_block_util.block_shape[blockType] == 1)
			{
				if (objmode == 4)
					dig = 3;
				if (dig == 3)
				{
					// The top face and the face opposite the full side take the brighter of their
					// two lights on all eight corners. Example: top 5 and side 7 both become 7.
					if (lights[20] > lights[8])
					 	light_level = lights[20];
					else
					 	light_level = lights[8];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[8] = light_level;
					lights[9] = light_level;
					lights[10] = light_level;
					lights[11] = light_level;

					// Dig 3 keeps the x = sz side full and moves the upper corners of the x = 0
					// side, vec3 and vec7, to (sz/2, h/2).
					vec0 = new Vector3(0, 0, 0);
					vec1 = new Vector3(sz, 0, 0);
					vec2 = new Vector3(sz, h, 0);
					vec3 = new Vector3(sz / 2, h / 2, 0);
					vec4 = new Vector3(0, 0, sz);
					vec5 = new Vector3(sz, 0, sz);
					vec6 = new Vector3(sz, h, sz);
					vec7 = new Vector3(sz / 2, h / 2, sz);
				}
				else if (dig == 2)
				{
					if (lights[20] > lights[0])
					 	light_level = lights[20];
					else
					 	light_level = lights[0];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[0] = light_level;
					lights[1] = light_level;
					lights[2] = light_level;
					lights[3] = light_level;

					vec0 = new Vector3(0, 0, 0);
					vec1 = new Vector3(sz, 0, 0);
					vec2 = new Vector3(sz, h / 2, sz / 2);
					vec3 = new Vector3(0, h / 2, sz / 2);
					vec4 = new Vector3(0, 0, sz);
					vec5 = new Vector3(sz, 0, sz);
					vec6 = new Vector3(sz, h, sz);
					vec7 = new Vector3(0, h, sz);
				}
				else if (dig == 1)
				{
					if (lights[20] > lights[12])
					 	light_level = lights[20];
					else
					 	light_level = lights[12];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[12] = light_level;
					lights[13] = light_level;
					lights[14] = light_level;
					lights[15] = light_level;

					vec0 = new Vector3(0, 0, 0);
					vec1 = new Vector3(sz, 0, 0);
					vec2 = new Vector3(sz / 2, h / 2, 0);
					vec3 = new Vector3(0, h, 0);
					vec4 = new Vector3(0, 0, sz);
					vec5 = new Vector3(sz, 0, sz);
					vec6 = new Vector3(sz/2, h/2, sz);
					vec7 = new Vector3(0, h, sz);
				}
				else if (dig == 0)
				{
					if (lights[20] > lights[4])
					 	light_level = lights[20];
					else
					 	light_level = lights[4];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[4] = light_level;
					lights[5] = light_level;
					lights[6] = light_level;
					lights[7] = light_level;

					vec0 = new Vector3(0, 0, 0);
					vec1 = new Vector3(sz, 0, 0);
					vec2 = new Vector3(sz, h, 0);
					vec3 = new Vector3(0, h, 0);
					vec4 = new Vector3(0, 0, sz);
					vec5 = new Vector3(sz, 0, sz);
					vec6 = new Vector3(sz, h / 2, sz / 2);
					vec7 = new Vector3(0, h / 2, sz / 2);
				}
			}
			else if (lordevan_block_util.block_shape[blockType] == 2)
			{ // 룩업 테이블을 이용해 쉽게 좌표설정이 가능함. 
				// Shape 2 is a thin slab against the side picked by dig. Dig 3 spans x from sm to
				// sz, dig 2 spans z from sm to sz, and dig 1 spans x from 0 to ss. Dig 0 spans z
				// from 0 to ss, with the face 0 and face 1 corner sets swapped.
				if (dig == 3)
				{
					if (lights[20] > lights[8])
					 	light_level = lights[20];
					else
					 	light_level = lights[8];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[8] = light_level;
					lights[9] = light_level;
					lights[10] = light_level;
					lights[11] = light_level;

					vec0 = new Vector3(sm, 0, 0);
					vec1 = new Vector3(sz, 0, 0);
					vec2 = new Vector3(sz, h, 0);
					vec3 = new Vector3(sm, h, 0);
					vec4 = new Vector3(sm, 0, sz);
					vec5 = new Vector3(sz, 0, sz);
					vec6 = new Vector3(sz, h, sz);
					vec7 = new Vector3(sm, h, sz);
				}
				else if (dig == 2)
				{
					if (lights[20] > lights[0])
					 	light_level = lights[20];
					else
					 	light_level = lights[0];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[0] = light_level;
					lights[1] = light_level;
					lights[2] = light_level;
					lights[3] = light_level;

					vec0 = new Vector3(0, 0, sm);
					vec1 = new Vector3(sz, 0, sm);
					vec2 = new Vector3(sz, h, sm);
					vec3 = new Vector3(0, h, sm);
					vec4 = new Vector3(0, 0, sz);
					vec5 = new Vector3(sz, 0, sz);
					vec6 = new Vector3(sz, h, sz);
					vec7 = new Vector3(0, h, sz);
				}
				else if (dig == 1)
				{
					if (lights[20] > lights[12])
					 	light_level = lights[20];
					else
					 	light_level = lights[12];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[12] = light_level;
					lights[13] = light_level;
					lights[14] = light_level;
					lights[15] = light_level;

					vec0 = new Vector3(0, 0, 0);
					vec1 = new Vector3(ss, 0, 0);
					vec2 = new Vector3(ss, h, 0);
					vec3 = new Vector3(0, h, 0);
					vec4 = new Vector3(0, 0, sz);
					vec5 = new Vector3(ss, 0, sz);
					vec6 = new Vector3(ss, h, sz);
					vec7 = new Vector3(0, h, sz);
				}
				else if (dig == 0)
				{
					if (lights[20] > lights[4])
					 	light_level = lights[20];
					else
					 	light_level = lights[4];

					lights[20] = light_level;
					lights[21] = light_level;
					lights[22] = light_level;
					lights[23] = light_level;

					lights[4] = light_level;
					lights[5] = light_level;
					lights[6] = light_level;
					lights[7] = light_level;

					vec0 = new Vector3(0, 0, ss);
					vec1 = new Vector3(sz, 0, ss);
					vec2 = new Vector3(sz, h, ss);
					vec3 = new Vector3(0, h, ss);
					vec4 = new Vector3(0, 0, 0);
					vec5 = new Vector3(sz, 0, 0);
					vec6 = new Vector3(sz, h, 0);
					vec7 = new Vector3(0, h, 0);
				}
			}
			// Faces are built from the shared corners: face 2 joins vec0, vec4, vec7, vec3; face 3
			// joins vec1, vec5, vec6, vec2; the bottom joins vec0, vec1, vec5, vec4; and the top
			// joins vec3, vec2, vec6, vec7.
			if (drawflags[0] != 0)
			{
				vi = startvis[0];
				vertices[vi + 0] = basepos + vec0;
				vertices[vi + 1] = basepos + vec1;
				vertices[vi + 2] = basepos + vec2;
				vertices[vi + 3] = basepos + vec3;
			}

			if (drawflags[1] != 0)
			{
				vi = startvis[1];
				vertices[vi + 0] = basepos + vec4;
				vertices[vi + 1] = basepos + vec5;
				vertices[vi + 2] = basepos + vec6;
				vertices[vi + 3] = basepos + vec7;
			}

			if (drawflags[2] != 0)
			{
				vi = startvis[2];
				vertices[vi + 0] = basepos + vec0;
				vertices[vi + 1] = basepos + vec4;
				vertices[vi + 2] = basepos + vec7;
				vertices[vi + 3] = basepos + vec3;
			}

			if (drawflags[3] != 0)
			{
				vi = startvis[3];
				vertices[vi + 0] = basepos + vec1;
				vertices[vi + 1] = basepos + vec5;
				vertices[vi + 2] = basepos + vec6;
				vertices[vi + 3] = basepos + vec2;
			}

			if (drawflags[4] != 0)
			{
				vi = startvis[4];
				vertices[vi + 0] = basepos + vec0;
				vertices[vi + 1] = basepos + vec1;
				vertices[vi + 2] = basepos + vec5;
				vertices[vi + 3] = basepos + vec4;
			}

			{
				vi = startvis[5];
				vertices[vi + 0] = basepos + vec3;
				vertices[vi + 1] = basepos + vec2;
				vertices[vi + 2] = basepos + vec6;
				vertices[vi + 3] = basepos + vec7;
			}
		} // if 
		float u, v, s, t;
		u = v = s = t = 0f;

		// Tiles are chosen after the geometry, from blockType with its rotation digit already
		// removed.
		select_uv2((short)blockType); 

		// Each flagged face takes its tile's rectangle. Faces 1 and 2 swap the u ends and the
		// bottom swaps the v ends relative to their vertex order, which sets the direction the
		// tile reads on those faces.
		if (drawflags[0] != 0)
		{
			calcUVs(uv_textures[0], uvs);
			u = uvs[0];
			v = uvs[1];
			s = uvs[2];
			t = uvs[3];
			vi = startvis[0];
			uv[vi + 0] = new Vector2(u, v);
			uv[vi + 1] = new Vector2(s, v);
			uv[vi + 2] = new Vector2(s, t);
			uv[vi + 3] = new Vector2(u, t);
		}

		if (drawflags[1] != 0)
		{
			calcUVs(uv_textures[1], uvs);
			u = uvs[0];
			v = uvs[1];
			s = uvs[2];
			t = uvs[3];
			vi = startvis[1];
			uv[vi + 0] = new Vector2(s, v);
			uv[vi + 1] = new Vector2(u, v);
			uv[vi + 2] = new Vector2(u, t);
			uv[vi + 3] = new Vector2(s, t);
		}

		if (drawflags[2] != 0)
		{
			calcUVs(uv_textures[2], uvs);
			u = uvs[0];
			v = uvs[1];
			s = uvs[2];
			t = uvs[3];
			vi = startvis[2];
			uv[vi + 0] = new Vector2(s, v);
			uv[vi + 1] = new Vector2(u, v);
			uv[vi + 2] = new Vector2(u, t);
			uv[vi + 3] = new Vector2(s, t);
		}

		if (drawflags[3] != 0)
		{
			calcUVs(uv_textures[3], uvs);
			u = uvs[0];
			v = uvs[1];
			s = uvs[2];
			t = uvs[3];
			vi = startvis[3];
			uv[vi + 0] = new Vector2(u, v);
			uv[vi + 1] = new Vector2(s, v);
			uv[vi + 2] = new Vector2(s, t);
			uv[vi + 3] = new Vector2(u, t);
		}

		if (drawflags[4] != 0)
		{
			calcUVs(uv_textures[4], uvs);
			u = uvs[0];
			v = uvs[1];
			s = uvs[2];
			t = uvs[3];
			vi = startvis[4];
			uv[vi + 0] = new Vector2(u, t);
			uv[vi + 1] = new Vector2(s, t);
			uv[vi + 2] = new Vector2(s, v);
			uv[vi + 3] = new Vector2(u, v);
		}

		if (drawflags[5] != 0)
		{
			calcUVs(uv_textures[5], uvs);
			u = uvs[0];
			v = uvs[1];
			s = uvs[2];
			t = uvs[3];
			vi = startvis[5];
			uv[vi + 0] = new Vector2(u, v);
			uv[vi + 1] = new Vector2(s, v);
			uv[vi + 2] = new Vector2(s, t);
			uv[vi + 3] = new Vector2(u, t);
		}

		// Corner j of face i takes lights[i * 4 + j], the layout SetField filled; for example, top
		// corner 2 reads lights[22].
		for (int i = 0; i < 6; i++)
		{
			if (drawflags[i] != 0)
			{
				vi = startvis[i];
				for (int j = 0; j < 4; j++)
				{
					normals[vi + j] = new Vector3(0, lightIndexToNormal(lights[i * 4 + j]), 0);

					if (do_block_shadow())
					{
						colors[vi + j] = lightIndexToColor(lights[i * 4 + j]);
					}
				}
			}
		}
		// Faces 0, 3 and 5 use winding (0,2,1),(0,3,2), and faces 1, 2 and 4 use (0,1,2),(0,2,3).
		// Swapping a face's pattern flips which side of that quad renders.
		if (drawflags[0] != 0)
		{
			ti = starttis[0];
			vi = startvis[0];
			triangles[ti + 0] = vi + 0;
			triangles[ti + 1] = vi + 2;
			triangles[ti + 2] = vi + 1;

			triangles[ti + 3] = vi + 0;
			triangles[ti + 4] = vi + 3;
			triangles[ti + 5] = vi + 2;
		}

		if (drawflags[1] != 0)
		{
			ti = starttis[1];
			vi = startvis[1];
			triangles[ti + 0] = vi + 0;
			triangles[ti + 1] = vi + 1;
			triangles[ti + 2] = vi + 2;

			triangles[ti + 3] = vi + 0;
			triangles[ti + 4] = vi + 2;
			triangles[ti + 5] = vi + 3;
		}

		if (drawflags[2] != 0)
		{
			ti = starttis[2];
			vi = startvis[2];
			triangles[ti + 0] = vi + 0;
			triangles[ti + 1] = vi + 1;
			triangles[ti + 2] = vi + 2;

			triangles[ti + 3] = vi + 0;
			triangles[ti + 4] = vi + 2;
			triangles[ti + 5] = vi + 3;
		}

		if (drawflags[3] != 0)
		{
			ti = starttis[3];
			vi = startvis[3];
			triangles[ti + 0] = vi + 0;
			triangles[ti + 1] = vi + 2;
			triangles[ti + 2] = vi + 1;

			triangles[ti + 3] = vi + 0;
			triangles[ti + 4] = vi + 3;
			triangles[ti + 5] = vi + 2;
		}

		if (drawflags[4] != 0)
		{
			// With both top and bottom flagged in water mode, the bottom's index slot points at
			// the top quad's vertices with the opposite winding. The water surface then shows from
			// above and below, and the bottom vertices written earlier are left unreferenced.
			if (drawflags[5] != 0 && objmode == 2)
			{ // 물의 윗 면과 아래 면이 동시에 뜨면 아래 면을 out of screen 한다. 
				ti = starttis[4];
				vi = startvis[5];
				triangles[ti + 0] = vi + 0;
				triangles[ti + 1] = vi + 1;
				triangles[ti + 2] = vi + 2;

				triangles[ti + 3] = vi + 0;
				triangles[ti + 4] = vi + 2;
				triangles[ti + 5] = vi + 3;
			}
			else
			{
				ti = starttis[4];
				vi = startvis[4];
				triangles[ti + 0] = vi + 0;
				triangles[ti + 1] = vi + 1;
				triangles[ti + 2] = vi + 2;

				triangles[ti + 3] = vi + 0;
				triangles[ti + 4] = vi + 2;
				triangles[ti + 5] = vi + 3;
			}
		}

		if (drawflags[5] != 0)
		{
			ti = starttis[5];
			vi = startvis[5];
			triangles[ti + 0] = vi + 0;
			triangles[ti + 1] = vi + 2;
			triangles[ti + 2] = vi + 1;

			triangles[ti + 3] = vi + 0;
			triangles[ti + 4] = vi + 3;
			triangles[ti + 5] = vi + 2;
		}
	}

	/// <summary>
	/// Assigns the material, or tints the existing one white, then gives water the next even number
	/// from pub_digit and keeps its mesh. Reading renderer.material gives this object its own
	/// material instance, which obj_material keeps.
	/// </summary>
	public void Start()
	{
		if (material)
			gameObject.renderer.material = material;
		else
		 	gameObject.renderer.material.color = Color.white;

		if (objmode == 2) // 물 
		{
			pub_digit += 2;
			this_digit = pub_digit;
			mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		}
		obj_material = renderer.material;
	}

	/// <summary>
	/// Called by the engine when any camera starts or stops seeing the renderer; check_deg can
	/// overwrite the flag afterwards.
	/// </summary>
	public void OnBecameVisible()
	{
		is_visible = true;
	}

	public void OnBecameInvisible()
	{
		is_visible = false;
	}

	/// <summary>
	/// Manhattan distance on the ground plane, ignoring height. Example: player at x 10, z 0 and
	/// chunk at x 0, z 20 gives 30.
	/// </summary>
	public virtual float get_player_dis()
	{
		return Mathf.Abs(lordevan_mine_controller.player_transform.position.x - this_transform.position.x) + Mathf.Abs(lordevan_mine_controller.player_transform.position.z - this_transform.position.z);
	}

	/// <summary>
	/// Compares the player's facing yaw with the yaw from the player to the chunk's origin, both
	/// measured by Atan2(x, z). Example: facing +x gives 90 degrees; a chunk offset by (10, 0, 1)
	/// lies at about 84.3 degrees, a gap of 5.7, so it counts as visible.
	/// </summary>
	public virtual void check_deg()
	{
		float p_deg = Mathf.Atan2(lordevan_mine_controller.player_transform.forward.x, lordevan_mine_controller.player_transform.forward.z) * Mathf.Rad2Deg;

		Vector3 p_h_pos = transform.position - lordevan_mine_controller.player_transform.position;
		float chunk_deg = Mathf.Atan2(p_h_pos.x, p_h_pos.z) * Mathf.Rad2Deg;

		// DeltaAngle takes the wrap into account: 170 and -175 are 15 degrees apart, not 345.
		if (Mathf.Abs(Mathf.DeltaAngle(p_deg, chunk_deg)) > 20)
		 	is_visible = false;
		else
		 	is_visible = true;
	}

	/// <summary>
	/// Distances come from get_player_dis, so the 350 limit is a Manhattan distance on the ground
	/// plane.
	/// </summary>
	public virtual void check_dis_base_prop()
	{ // 일정 범위 내의 청크만 Visible 하도록 
		if (objmode != 4 && objmode != 6)
		{
			float player_dis = get_player_dis();
			if (m_collider)
			{
				// Equivalent to: distance below 350, or the chunk is flagged visible.
				if (player_dis < 350 || player_dis >= 350 && is_visible)
				 	m_collider.enabled = true;
				else
				 	m_collider.enabled = false;
			}
			// Above 350 the renderer goes off, and any distance up to 350 turns it back on, so 350
			// is the only cutoff that takes effect.
			if (player_dis > 350)
			{
				gameObject.renderer.enabled = false;
			}
			else if (player_dis <= 355) // Disable 되었을 때 자꾸 청크가 흔들린다. 
			{
				gameObject.renderer.enabled = true;
			}
		}
	}


	public virtual void Update()
	{
		
	}

	/// <summary>
	/// Clears rotation and snaps the position to whole units. Mathf.Round sends halves to the even
	/// neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public virtual void force_int_pos()
	{
		this_transform.rotation = Quaternion.identity;
		this_transform.position = new Vector3(Mathf.Round(this_transform.position.x), Mathf.Round(this_transform.position.y), Mathf.Round(this_transform.position.z));
	}

	/// <summary>
	/// Runs after every Update of the frame, so all block changes made during the frame are in the
	/// chunk before the single rebuild.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (objmode == 5)
		{
			if (need_update)
			{
				SetField(chunk.blocks, chunk.lights, chunk.size);
				need_update = false;
			}
		}
	}

	/// <summary>
	/// toLightIndex and toBlockIndex compute the same y-major layout, with sz being the padded
	/// width (18 for 16 cells). Example: (1, 1, 1) gives 324 + 18 + 1 = 343.
	/// </summary>
	public virtual int toLightIndex(int x, int y, int z, int sz)
	{
		return y * sz * sz + z * sz + x;
	}

	public virtual int toBlockIndex(int x, int y, int z, int sz)
	{
		return y * sz * sz + z * sz + x;
	}

	/// <summary>
	/// Solid here means nonzero and not an object type.
	/// </summary>
	public virtual bool isBlock(short t)
	{
		return t == 0 ? false : !lordevan_block_util.is_object(t);
	}

	/// <summary>
	/// Scratch buffers are shared by all instances and allocated once by init_chunk. SetField fills
	/// them from index 0 and copies the used part out before returning.
	/// </summary>
	public static bool is_initialized = false;

	public static int sz;
	public static short[] lts;
	public static short[] drawflags;
	public static Vector3[] vertices;
	public static Vector2[] uv;
	public static int[] triangles;
	public static Vector3[] normals;
	public static Color[] colors;

	/// <summary>
	/// Sizes everything for 16^3 cells each emitting six faces: 16^3 * 24 = 98304 vertices and 16^3
	/// * 36 = 147456 indices. p_sz is not consulted, so chunks may hold at most 16 cells per side,
	/// and every later call returns at once.
	/// </summary>
	public virtual void init_chunk(int p_sz)
	{
		if (is_initialized)
		return;	
		
		sz = 16;
		lts = new short[24];
		drawflags = new short[6];
		vertices = new Vector3[sz * sz * sz * 24];
		uv = new Vector2[sz * sz * sz * 24];
		triangles = new int[sz * sz * sz * 36];
		normals = new Vector3[sz * sz * sz * 24];
		colors = new Color[sz * sz * sz * 24];
		is_initialized = true;
	}

	/// <summary>
	/// Rebuilds the whole mesh from padded block and light arrays of (sz + 2)^3 entries. It culls
	/// faces against neighbour light, shades corners, emits cubes or plants into the shared
	/// buffers, then copies the used prefix into the mesh. An empty result destroys the object;
	/// otherwise colliders are rebuilt for modes 0, 1 and 5 and distance culling is applied.
	/// </summary>
	public virtual void SetField(short[] blocks, byte[] lights, int sz)
	{
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;


		init_chunk(sz);

		// Modes 0, 1 and 5 drop their collider here and add a fresh one once the mesh is refilled,
		// so the new collider is built from the finished mesh.
		if (objmode == 0 || objmode == 1 || objmode == 5) // 수정에러. 
			UnityEngine.Object.DestroyImmediate((MeshCollider)gameObject.GetComponent(typeof(MeshCollider)));	

		// Without Clear, assigning a shorter vertex array while the old triangles still refer to
		// higher indices would be rejected.
		mesh.Clear();

		int vi = 0;
		int ti = 0;
		int face_count = 0;
		int blockCount = 0;

		// Walks y, then z, then x over the interior. Cell (x, y, z) sits at (x + 1, y + 1, z + 1)
		// in the padded arrays, so every neighbour read, including diagonals, stays inside the
		// arrays.
		for (short y = 0; y < sz; y++)
		{
			for (short z = 0; z < sz; z++)
			{
				for (short x = 0; x < sz; x++)
				{
					// Example: cell (0, 0, 0) reads index 1 + 18 + 324 = 343, the same as
					// toBlockIndex(1, 1, 1, 18).
					short t = blocks[x + 1 + (z + 1) * (sz + 2) + (y + 1) * (sz + 2) * (sz + 2)];
					short xx = (short)(x + 1);
					short yy = (short)(y + 1);
					short zz = (short)(z + 1);

					// Outside objmode 4, types that is_real_obj reports add nothing to this mesh.
					if (objmode != 4)
						if (lordevan_block_util.is_real_obj(t))
							continue;

					// Mode 1 builds only plants, in the else branch below; every other mode builds
					// cubes for nonzero types here.
					if (t > 0 && objmode != 1)
					{

						// Water mode keeps only type 8, while the other modes skip type 8 and
						// object types, so a water mesh and a solid mesh built from the same data
						// never both draw a cell.
						if (objmode == 2)
						{
							if (t != 8)
							{
								blockCount++;
								continue;
							}
						}
						else
						{
							if (t == 8) // 물은 그리지 않음. 물이 검은 색으로 마킹된다. 
							{
								blockCount++;
								continue;
							}
							else if (lordevan_block_util.is_object(t))
							{
								blockCount++;
								continue;
							}
						}


						// A neighbour with light 0 counts as closed; a face is drawn only toward a
						// neighbour whose light is nonzero.
						if (lights[toLightIndex(xx - 1, yy, zz, sz + 2)] == 0 &&
						    lights[toLightIndex(xx, yy - 1, zz, sz + 2)] == 0 &&
						    lights[toLightIndex(xx, yy, zz - 1, sz + 2)] == 0 &&
						     lights[toLightIndex(xx + 1, yy, zz, sz + 2)] == 0 &&
						    lights[toLightIndex(xx, yy + 1, zz, sz + 2)] == 0 &&
						    lights[toLightIndex(xx, yy, zz + 1, sz + 2)] == 0) 
						{ //Do not draw occluded block faces 모두 막혀있으면 그리지 않는다. 
							blockCount++;
						}
						else if (
							blocks[toBlockIndex(xx, yy, zz, sz + 2)] == 8 &&
						         blocks[toBlockIndex(xx - 1, yy, zz, sz + 2)] == 8 &&
						         blocks[toBlockIndex(xx, yy - 1, zz, sz + 2)] == 8 &&
						         blocks[toBlockIndex(xx, yy, zz - 1, sz + 2)] == 8 &&
						         blocks[toBlockIndex(xx + 1, yy, zz, sz + 2)] == 8 &&
						         blocks[toBlockIndex(xx, yy + 1, zz, sz + 2)] == 8 &&
						         blocks[toBlockIndex(xx, yy, zz + 1, sz + 2)] == 8)
						{ //Do not draw occluded block faces, ie inside water
							blockCount++;
						}
						else
						{
							face_count++;
							// Each face's four corners start from the light of the neighbour it
							// faces: -z for face 0, then +z, -x, +x, below and above, filling lts
							// in blocks of four.
							lts[0] = lts[1] = lts[2] = lts[3] = lights[toLightIndex(xx, yy, zz - 1, sz + 2)];
							// A lit neighbour still hides this face when it is a shape 1 block
							// whose full side faces this cell. That is dig 2 for face 0, and dig
							// 0, 3 and 1 for faces 1 to 3. Example: a neighbour of 20005 hides
							// face 0 when block_shape[5] is 1.
							if (lts[0] != 0) { // lt!=0 밝기가 0이 아니면 
								// low profile 이고 rotatable 인면은 그리지 않는다. 
								if(lordevan_block_util.block_shape[blocks[toBlockIndex(xx, yy, zz - 1, sz + 2)]%10000] != 1 || Mathf.Floor(blocks[toBlockIndex(xx, yy, zz - 1, sz + 2)]/10000) != 2)
								{
								drawflags[0] = 1;
								}
								else drawflags[0] = 0;
							}
							else
							{
								drawflags[0] = 0;
							}
							// In water mode, a face touching a solid block is never drawn,
							// whatever the light.
							if (objmode == 2 && isBlock(blocks[toBlockIndex(xx, yy, zz - 1, sz + 2)]))
							{ // 물 높이만큼만 들어오면 끝의 면을 그리지 않는다. 
								drawflags[0] = 0;
							}

							//////////
							if (do_block_shadow())
							{
								if (lights[toLightIndex(xx, yy - 1, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz - 1, sz + 2)] == 0)
								 	lts[0] -= 2;
								if (lights[toLightIndex(xx - 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz - 1, sz + 2)] == 0)
								 	lts[0] -= 2;


								if (lights[toLightIndex(xx, yy - 1, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz - 1, sz + 2)] == 0)
								 	lts[1] -= 2;
								if (lights[toLightIndex(xx + 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz - 1, sz + 2)] == 0)
								 	lts[1] -= 2;

								if (lights[toLightIndex(xx + 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz - 1, sz + 2)] == 0)
								 	lts[2] -= 2;
								if (lights[toLightIndex(xx, yy + 1, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz - 1, sz + 2)] == 0)
								 	lts[2] -= 2;

								if (lights[toLightIndex(xx - 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz - 1, sz + 2)] == 0)
								 	lts[3] -= 2;
								if (lights[toLightIndex(xx, yy + 1, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz - 1, sz + 2)] == 0)
								 	lts[3] -= 2;
							}

							lts[4] = lts[5] = lts[6] = lts[7] = lights[toLightIndex(xx, yy, zz + 1, sz + 2)];
							if (lts[4] != 0) { // lt!=0 밝기가 0이 아니면 
								if(lordevan_block_util.block_shape[blocks[toBlockIndex(xx, yy, zz + 1, sz + 2)]%10000] != 1 || Mathf.Floor(blocks[toBlockIndex(xx, yy, zz + 1, sz + 2)]/10000) != 0)
								{
								drawflags[1] = 1;
								}
								else drawflags[1] = 0;
							}	
							else
							{
								drawflags[1] = 0;
							}

							if (objmode == 2 && isBlock(blocks[toBlockIndex(xx, yy, zz + 1, sz + 2)]))
							{ // 물 높이만큼만 들어오면 끝의 면을 그리지 않는다. 
								drawflags[1] = 0;
							}
							//////////
							if (do_block_shadow())
							{
								if (lights[toLightIndex(xx - 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[4] -= 2;
								if (lights[toLightIndex(xx, yy - 1, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[4] -= 2;

								if (lights[toLightIndex(xx + 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[5] -= 2;
								if (lights[toLightIndex(xx, yy - 1, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[5] -= 2;

								if (lights[toLightIndex(xx + 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[6] -= 2;
								if (lights[toLightIndex(xx, yy + 1, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[6] -= 2;

								if (lights[toLightIndex(xx - 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[7] -= 2;
								if (lights[toLightIndex(xx, yy + 1, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[7] -= 2;
							}

							lts[8] = lts[9] = lts[10] = lts[11] = lights[toLightIndex(xx - 1, yy, zz, sz + 2)];
							if (lts[8] != 0) { // lt!=0 밝기가 0이 아니면 
								if(lordevan_block_util.block_shape[blocks[toBlockIndex(xx - 1, yy, zz, sz + 2)]%10000] != 1 || Mathf.Floor(blocks[toBlockIndex(xx - 1, yy, zz, sz + 2)]/10000) != 3)
								{
								drawflags[2] = 1;
								}
								else drawflags[2] = 0;
							}
							else
							{
								drawflags[2] = 0;
							}
							if (objmode == 2 && isBlock(blocks[toBlockIndex(xx - 1, yy, zz, sz + 2)]))
							{ // 물 높이만큼만 들어오면 끝의 면을 그리지 않는다. 
								drawflags[2] = 0;
							}
							//////////
							if (do_block_shadow())
							{
								if (lights[toLightIndex(xx - 1, yy - 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz - 1, sz + 2)] == 0)
									lts[8] -= 2;
								if (lights[toLightIndex(xx - 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz - 1, sz + 2)] == 0)
									lts[8] -= 2;

								if (lights[toLightIndex(xx - 1, yy - 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[9] -= 2;
								if (lights[toLightIndex(xx - 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[9] -= 2;

								if (lights[toLightIndex(xx - 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[10] -= 2;
								if (lights[toLightIndex(xx - 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[10] -= 2;

								if (lights[toLightIndex(xx - 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz - 1, sz + 2)] == 0)
									lts[11] -= 2;
								if (lights[toLightIndex(xx - 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz - 1, sz + 2)] == 0)
									lts[11] -= 2;
							}

							lts[12] = lts[13] = lts[14] = lts[15] = lights[toLightIndex(xx + 1, yy, zz, sz + 2)];


							if (lts[12] != 0) { // lt!=0 밝기가 0이 아니면 
								if(lordevan_block_util.block_shape[blocks[toBlockIndex(xx + 1, yy, zz, sz + 2)]%10000] != 1 || Mathf.Floor(blocks[toBlockIndex(xx + 1, yy, zz, sz + 2)]/10000) != 1)
								{
								drawflags[3] = 1;
								}
								else drawflags[3] = 0;
							} 
							else
							{
								drawflags[3] = 0;
							}

							if (objmode == 2 && isBlock(blocks[toBlockIndex(xx + 1, yy, zz, sz + 2)]))
							{ // 물 높이만큼만 들어오면 끝의 면을 그리지 않는다. 
								drawflags[3] = 0;
							}

							//////////
							if (do_block_shadow())
							{
								if (lights[toLightIndex(xx + 1, yy - 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz - 1, sz + 2)] == 0)
									lts[12] -= 2;
								if (lights[toLightIndex(xx + 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz - 1, sz + 2)] == 0)
									lts[12] -= 2;

								if (lights[toLightIndex(xx + 1, yy - 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[13] -= 2;
								if (lights[toLightIndex(xx + 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy - 1, zz + 1, sz + 2)] == 0)
									lts[13] -= 2;

								if (lights[toLightIndex(xx + 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[14] -= 2;
								if (lights[toLightIndex(xx + 1, yy, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[14] -= 2;

								if (lights[toLightIndex(xx + 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz - 1, sz + 2)] == 0) lts[15] -= 2;
								if (lights[toLightIndex(xx + 1, yy, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz - 1, sz + 2)] == 0) lts[15] -= 2;
							}


							lts[16] = lts[17] = lts[18] = lts[19] = lights[toLightIndex(xx, yy - 1, zz, sz + 2)];
							// The bottom face has no shape test.
							if (lts[16] != 0) { // lt!=0 밝기가 0이 아니면 
								drawflags[4] = 1;
							}
							else
							{
								drawflags[4] = 0;
							}
							if (objmode == 2 && isBlock(blocks[toBlockIndex(xx, yy - 1, zz, sz + 2)]))
							{ // 물 높이만큼만 들어오면 끝의 면을 그리지 않는다. 
								drawflags[4] = 0;
							}

							//////////
							if (do_block_shadow())
							{
								// Bottom corners check each edge cell on the layer below on its
								// own, without the diagonal, so they darken more readily than the
								// other faces.
								if (lights[toLightIndex(xx - 1, yy - 1, zz, sz + 2)] == 0)
									lts[16] -= 2;
								if (lights[toLightIndex(xx, yy - 1, zz - 1, sz + 2)] == 0)
									lts[16] -= 2;

								if (lights[toLightIndex(xx + 1, yy - 1, zz, sz + 2)] == 0)
									lts[17] -= 2;
								if (lights[toLightIndex(xx, yy - 1, zz - 1, sz + 2)] == 0)
									lts[17] -= 2;

								if (lights[toLightIndex(xx + 1, yy - 1, zz, sz + 2)] == 0)
									lts[18] -= 2;
								if (lights[toLightIndex(xx, yy - 1, zz + 1, sz + 2)] == 0)
									lts[18] -= 2;

								if (lights[toLightIndex(xx, yy - 1, zz + 1, sz + 2)] == 0)
									lts[19] -= 2;
								if (lights[toLightIndex(xx - 1, yy - 1, zz, sz + 2)] == 0)
									lts[19] -= 2;
							}

							lts[20] = lts[21] = lts[22] = lts[23] = lights[toLightIndex(xx, yy + 1, zz, sz + 2)];

							// The top is hidden by any shape 1 block above, whatever its dig.
							if (lts[20] != 0 && lordevan_block_util.block_shape[blocks[toBlockIndex(xx, yy + 1, zz, sz + 2)]%10000] != 1) { // lt!=0 밝기가 0이 아니면 
								drawflags[5] = 1;
							}
							else
 								drawflags[5] = 0;
							if (objmode == 2 && isBlock(blocks[toBlockIndex(xx, yy + 1, zz, sz + 2)]))
							{ // 물 높이만큼만 들어오면 끝의 면을 그리지 않는다. 
								drawflags[5] = 0;
							}

							//////////
							if (do_block_shadow())
							{
								if (lights[toLightIndex(xx - 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz - 1, sz + 2)] == 0)
									lts[20] -= 2;
								if (lights[toLightIndex(xx, yy + 1, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz - 1, sz + 2)] == 0)
									lts[20] -= 2;

								if (lights[toLightIndex(xx, yy + 1, zz - 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz - 1, sz + 2)] == 0)
									lts[21] -= 2;
								if (lights[toLightIndex(xx + 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz - 1, sz + 2)] == 0)
									lts[21] -= 2;

								if (lights[toLightIndex(xx + 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[22] -= 2;
								if (lights[toLightIndex(xx, yy + 1, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx + 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[22] -= 2;

								if (lights[toLightIndex(xx, yy + 1, zz + 1, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[23] -= 2;
								if (lights[toLightIndex(xx - 1, yy + 1, zz, sz + 2)] == 0 && lights[toLightIndex(xx - 1, yy + 1, zz + 1, sz + 2)] == 0)
									lts[23] -= 2;
							}

							// 물의 경우 윗 면은 항상 그린다.
							if (objmode == 2)
							{
								 // Flagging the bottom whenever the top is drawn sets up
								 // makeCube's two-sided water surface; the bottom slot's lights
								 // are set equal to the top's.
								 if (drawflags[5] == 1)
								 {
									drawflags[4] = 1;
									lts[16] = lts[20];
									lts[17] = lts[21];
									lts[18] = lts[22];
									lts[19] = lts[23];
								 }
							}
							// The blueprint layout spaces cells 1.1 apart on x and y, leaving 0.1
							// gaps, while z keeps unit spacing.
							if (objmode == 4) // transparent manual
							{

								makeCube(new Vector3(x * 1.1f, y * 1.1f, z), vertices, uv, normals, vi,
							         triangles, ti, t, lts, drawflags, 1, 1);
							} // 사이에 공간을 만들 때 맨 아래 층과 0.01 정도의 간극이 생길 수 있다. ㅡ,.ㅡ 
							else if (objmode == 2)
								makeCube(new Vector3(x, y, z), vertices, uv, normals, vi, 
							         triangles, ti, t, lts, drawflags, 1, 1);
							else
								makeCube(new Vector3(x, y, z), vertices, uv, normals, vi, 
							         triangles, ti, t, lts, drawflags, 1, 1);

							// Counted after makeCube because rotatable types may have switched on
							// extra flags inside it.
							short n = 0;
							for (short i = 0; i < 6; i++)
								if (drawflags[i] != 0)
									n++;

							vi += n * 4;
							ti += n * 6;
						} // else block
					}
					else if (objmode == 1 && lordevan_block_util.is_object(t))
					{
						// Plant flags record solid neighbours in the order -x, +x, -z, +z, which
						// differs from the cube face order.
						if (isBlock(blocks[toBlockIndex((x + 1) - 1, (y + 1), (z + 1), sz + 2)]))
						{ // 두 개 한 쌍의 마이너스 로직 
							drawflags[0] = 1;
						}
						else
							drawflags[0] = 0;

						if (isBlock(blocks[toBlockIndex((x + 1) + 1, (y + 1), (z + 1), sz + 2)]))
						{ // 두 개 한 쌍의 마이너스 로직 
							drawflags[1] = 1;
						}
						else
							drawflags[1] = 0;

						if (isBlock(blocks[toBlockIndex((x + 1), (y + 1), (z + 1) - 1, sz + 2)]))
						{ // 두 개 한 쌍의 마이너스 로직 
							drawflags[2] = 1;
						}

						else
							drawflags[2] = 0;
						if (isBlock(blocks[toBlockIndex((x + 1), (y + 1), (z + 1) + 1, sz + 2)]))
						{ // 두 개 한 쌍의 마이너스 로직 
							drawflags[3] = 1;
						}
						else
							drawflags[3] = 0;
						// The plant takes the light of its own cell rather than a neighbour's.
						makeFlowerObj(new Vector3(x, y, z), vertices, uv, normals, vi, triangles, ti, t, lights[toLightIndex(xx, yy, zz, sz + 2)], drawflags);

						vi += 8; // 4면 x 2평면 
						ti += 24; // Triangle 은 12면 x 2 
					}
				}
			}
		}
		// Destroy takes effect at the end of the frame, so maxvi and the culling check below still
		// run for an empty chunk.
		if (vi == 0)
		 	Destroy(gameObject);  // 비어있는 게임 오브젝트를 두지 않는 최적화 
		else
		{
			// Mesh arrays take their whole length, so the used prefix of the shared buffers is
			// copied into arrays of exact size.
			Vector3[] vert = new Vector3[vi];
			Vector2[] uvv = new Vector2[vi];
			int[] tris = new int[ti];
			Vector3[] norms = new Vector3[vi];
			Color[] cols = null;
			if (do_block_shadow())
				cols = new Color[vi];
			int iii = 0;
			for (; iii < vi; iii++)
			{
				vert[iii] = vertices[iii];
				uvv[iii] = uv[iii];
				norms[iii] = normals[iii];
				if (do_block_shadow())
					cols[iii] = colors[iii];
			}
			iii = 0;
			for (; iii < ti; iii++)
				tris[iii] = triangles[iii];
			// Vertices go in before triangles because each index is checked against the vertex
			// count current at assignment.
			mesh.vertices = vert;
			mesh.uv = uvv;
			mesh.triangles = tris;
			mesh.normals = norms;
			if (do_block_shadow())
			 	mesh.colors = cols;
			mesh.MarkDynamic();	
			// The collider is added only after the mesh is complete, so it takes the new geometry.
			if (objmode == 0 || objmode == 1 || objmode == 5)
				m_collider = (MeshCollider)gameObject.AddComponent(typeof(MeshCollider));
		}

		maxvi = vi;
		check_dis_base_prop();
	}

	/// <summary>
	/// _param[0] is the damage and _param[1] to _param[3] a world position. Mode 5 handles the hit
	/// itself; every other mode passes the whole array to the controller.
	/// </summary>
	public virtual void Damage(float[] _param)
	{
		if (objmode == 5)
		 	block_obj_damage(_param[0], new Vector3(_param[1], _param[2], _param[3]));
		else
		 	lordevan_mine_controller.chunk_damage(_param);
	}

	/// <summary>
	/// Applies the same damage to every offset in the 3 by 3 by 3 cube around the point whose
	/// Manhattan length is at most 2. That leaves out the 8 corners and hits 19 cells: the centre,
	/// 6 faces and 12 edges.
	/// </summary>
	public virtual void exp_damage(float[] _param)
	{
		Vector3 p = new Vector3(_param[1], _param[2], _param[3]);
		int man_dis;
		for (int i = -1; i <= 1; i++)
		 	for (int j = -1; j <= 1; j++)
			 	for (int k = -1; k <= 1; k++)
			{
				man_dis = Mathf.Abs(i) + Mathf.Abs(j) + Mathf.Abs(k);
				if (man_dis <= 2)
					block_obj_damage(_param[0], p + new Vector3(i, j, k));
			}
	}

	/// <summary>
	/// Receiving side of the RPC sent by block_obj_damage: applies the change to this peer's chunk
	/// and marks it for rebuild. The float coordinates are truncated toward zero.
	/// </summary>
	[RPC
	
	]
	
	public virtual void rpc_block_change(Vector3 block_pos, int p_block)
	{
		chunk.setBlock((int)block_pos.x, (int)block_pos.y, (int)block_pos.z, (short)p_block);
		need_update = true;
	}

	/// <summary>
	/// Converts the world hit point to chunk space, picks the cell with get_damage_block_pos, and
	/// adds the damage to that cell's counter. Only positive damage can remove a block, and only
	/// once the count returned by inc_damage reaches the type's hit points; a cast truncates damage
	/// 0.9 to 0.
	/// </summary>
	public virtual void block_obj_damage(float p_damage, Vector3 p_pos)
	{

		Vector3 c_pos = this_transform.InverseTransformPoint(p_pos);
		Vector3 b_pos = get_damage_block_pos(p_damage, c_pos);
		short block = chunk.getBlock((int)b_pos.x, (int)b_pos.y, (int)b_pos.z);

		if (block != 0)
		{
			// 데미지를 받는 지점이 속한 블록을 가져온다. 
			byte dmg_cnt = chunk.inc_damage((int)b_pos.x, (int)b_pos.y, (int)b_pos.z, (int)p_damage);
			// 데미지 테이블에 누적. 
			if (p_damage > 0 && dmg_cnt >= lordevan_block_util.block_hps[block % 10000])
			{
				// 해당 블록 파쇄. 
				chunk.setBlock((int)b_pos.x, (int)b_pos.y, (int)b_pos.z, 0);
				// 정보 공유 
				need_update = true;
				// Only a peer in a session sends the change; RPCMode.Others leaves this peer to
				// the setBlock above.
				if (Network.peerType != NetworkPeerType.Disconnected)
				 	networkView.RPC("rpc_block_change", RPCMode.Others, b_pos, 0);
			}

		}

	}

	/// <summary>
	/// Chooses the cell a hit refers to. When a coordinate is whole, the point lies on a face
	/// shared by the cells at floor(p + 1) and floor(p) on that axis; x is tested first, then y,
	/// then z. Positive damage, or edit mode with block_mode 1, takes the solid one of the two;
	/// otherwise the other one is taken. Example: p = (3.0, 2.4, 5.7) with a solid block at (4, 3,
	/// 6) gives (4, 3, 6) for damage 1.
	/// </summary>
	public virtual Vector3 get_damage_block_pos(float p_damage, Vector3 p_pos)
	{
		Vector3 ret = new Vector3();
		int temp = chunk.getBlock((int)(Mathf.Floor(p_pos.x + 1)), (int)Mathf.Floor(p_pos.y + 1), (int)Mathf.Floor(p_pos.z + 1));

		// 블록이 비어있거나, 물일 때 특수한 경우가 4개 밖에 없는 것은, 미니멀리즘 여신님(?)의 힘일까?
		if (Mathf.Floor(p_pos.x) == p_pos.x)
		{
			switch (temp)
			{
				case (0):
				{
					break;
				}
				case (8):
				{
					break;
				}
				default :
				{
					if (!lordevan_block_util.is_object(temp))
					{
						if (p_damage >= 0 || FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
							ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
						else
							ret = new Vector3(Mathf.Floor(p_pos.x), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
						return ret;
					}
					break;
				}
			}
			// Reached when the cell at floor(p + 1) is empty, water or an object. Example: with
			// (4, 3, 6) empty, damage 1 picks (3, 3, 6), the cell on the other side of the face.
			if (p_damage >= 0 || FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
				ret = new Vector3(Mathf.Floor(p_pos.x), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
			else
				ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
		}
		else if (Mathf.Floor(p_pos.y) == p_pos.y)
		{
			switch (temp)
			{
				case (0):
				{
					break;
				}
				case (8):
				{
					break;
				}
				default :
				{
					if (!lordevan_block_util.is_object(temp))
					{
						if (p_damage >= 0 || FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
							ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
						else
							ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y), Mathf.Floor(p_pos.z + 1));
						return ret;
					}
					break;
				}
			}
			if (p_damage >= 0 || FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
				ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y), Mathf.Floor(p_pos.z + 1));
			else
				ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
		}
		else if (Mathf.Floor(p_pos.z) == p_pos.z)
		{
			switch (temp)
			{
				case (0):
				{
					break;
				}
				case (8):
				{
					break;
				}
				default :
				{
					if (!lordevan_block_util.is_object(temp))
					{
						if (p_damage >= 0 || FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
							ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
						else
							ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z));
						return ret;
					}
					break;
				}
			}
			if (p_damage >= 0 || FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
				ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z));
			else
				ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));
		}
		else
		 	ret = new Vector3(Mathf.Floor(p_pos.x + 1), Mathf.Floor(p_pos.y + 1), Mathf.Floor(p_pos.z + 1));

		// A point with no whole coordinate falls to floor(p + 1) on all three axes.
		return ret;
	}

	/// <summary>
	/// True only for terrain (objmode 0) while the global shading option is on; makeCube and
	/// SetField test it before darkening corners and writing colors.
	/// </summary>
	public virtual bool do_block_shadow()
	{ // floating 오브젝트는 그림자를 비추지 않음.
		if (FmStatSharp.is_block_shadow && objmode == 0)
		 	return true;
		else
		 	return false;
	}





	// UV 의 값을 정한다 
	public static void select_uv2(short bt)
	{
		// Forwards unchanged to select_uv.
		select_uv(bt);
	}

	/// <summary>
	/// Writes one atlas tile index per face into uv_textures. A tile index is column + TEXTURE_WI *
	/// row with row 0 at the top, as calcUVs reads it. Callers must run this before
	/// calcUVs(uv_textures[i]), because the array is shared and holds the last type chosen.
	/// </summary>
	public static void select_uv(short bt)
	{
		int i = 0;

		// Removes the rotation digit: 30023 becomes 23.
		int t = bt % 10000;

		if (t == 1)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1;
		}
		else if (t == 2)
		{
			// Type 2 has different tiles by face: sides 3, bottom 2, and top 2 + 16 * 9 = 146,
			// which is column 2, row 9.
			uv_textures[0] = 3;
			uv_textures[1] = 3;
			uv_textures[2] = 3;
			uv_textures[3] = 3;
			uv_textures[4] = 2;
			uv_textures[5] = 2 + TEXTURE_WI * 9; 
		}
		else if (t == 3)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2;
		}
		else if (t == 4)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 1;
		}
		else if (t == 5)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 4;
		}
		else if (t == 6)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15;
		}
		else if (t == 7)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 1;
		}
		else if (t == 8)
		{
			// Types 8 and 9 share tile 15 + 16 * 12 = 207.
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 12;
		}
		else if (t == 9)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 12;
		}
		else if (t == 10)
		{
			// 방사능 테스트 
			if (FmStatSharp.is_edit_mode)
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 14;

			}
			else
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 4;
			}
		}
		else if (t == 11)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 14;
		}
		else if (t == 12)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 1;
		}
		else if (t == 13)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0;
		}
		else if (t == 14)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 2;
		}
		else if (t == 15)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 2;
		}
		else if (t == 16)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 2;
		}
		else if (t == 18)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 10;
		}
		else if (t == 19)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 3;
		}
		else if (t == 20)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 3;
		}
		else if (t == 17)
		{
			// Type 17 uses tile 20 on the four sides and tile 21 on the bottom and top.
			uv_textures[0] = 4 + TEXTURE_WI * 1; 
			uv_textures[1] = 4 + TEXTURE_WI * 1; 
			uv_textures[2] = 4 + TEXTURE_WI * 1; 
			uv_textures[3] = 4 + TEXTURE_WI * 1; 
			uv_textures[4] = 5 + TEXTURE_WI * 1;
			uv_textures[5] = 5 + TEXTURE_WI * 1;
		}
		else if (t == 21)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 10;
		}
		else if (t == 22)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 9;
		}
		else if (t == 23)
		{
			// Type 23 gives faces 0 to 3 tiles 44, 45, 46 and 45, and both bottom and top tile 62.
			// Type 61 below matches it, and type 62 differs only on face 0 (61).
			uv_textures[0] = 12 + TEXTURE_WI * 2; 
			uv_textures[1] = 13 + TEXTURE_WI * 2; 
			uv_textures[2] = 14 + TEXTURE_WI * 2; 
			uv_textures[3] = 13 + TEXTURE_WI * 2; 
			uv_textures[4] = 14 + TEXTURE_WI * 3;
			uv_textures[5] = 14 + TEXTURE_WI * 3;
		}
		else if (t == 24)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 12;
		}
		else if (t == 25)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 10 + TEXTURE_WI * 4;
		}
		else if (t == 26)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 9;
		}
		else if (t == 27)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 10;
		}
		else if (t == 28)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 11;
		}
		else if (t == 29)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 14;
		}
		else if (t == 30)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 14;
		}
		else if (t == 31)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 13;
		}
		else if (t == 32)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 8;
		}
		else if (t == 33)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 8;
		}
		else if (t == 34)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 7;
		}
		else if (t == 35)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 4;
		}
		else if (t == 36)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 7;
		}
		else if (t == 37)
		{
			// The unary plus leaves the row unchanged, so this is column 13 of row 0, tile 13.
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * + 0;
		}
		else if (t == 38)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * + 0;
		}
		else if (t == 39)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * + 1;
		}
		else if (t == 40)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * + 1;
		}
		else if (t == 41)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * + 1;
		}
		else if (t == 42)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 6 + TEXTURE_WI * + 1;
		}
		else if (t == 43)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 5 + TEXTURE_WI * + 0;
		}
		else if (t == 44)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 6 + TEXTURE_WI * + 0;
		}
		else if (t == 45)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * + 0;
		}
		else if (t == 46)
		{
			uv_textures[0] = 8 + TEXTURE_WI * + 0; 
			uv_textures[1] = 8 + TEXTURE_WI * + 0; 
			uv_textures[2] = 8 + TEXTURE_WI * + 0; 
			uv_textures[3] = 8 + TEXTURE_WI * + 0; 
			uv_textures[4] = 9 + TEXTURE_WI * + 0;
			uv_textures[5] = 10 + TEXTURE_WI * + 0;
		}
		else if (t == 47)
		{
			uv_textures[0] = 3 + TEXTURE_WI * 2; 
			uv_textures[1] = 3 + TEXTURE_WI * 2; 
			uv_textures[2] = 3 + TEXTURE_WI * 2; 
			uv_textures[3] = 3 + TEXTURE_WI * 2; 
			uv_textures[4] = 4 + TEXTURE_WI * 0;
			uv_textures[5] = 4 + TEXTURE_WI * 0;
		}
		else if (t == 48)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 4 + TEXTURE_WI * 2;
		}
		else if (t == 49)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 5 + TEXTURE_WI * 2;
		}
		else if (t == 50)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 5;
		}
		else if (t == 51)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 15;
		}
		else if (t == 52)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 4;
		}
		else if (t == 53)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 4 + TEXTURE_WI * 0;
		}
		else if (t == 56)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 3;
		}
		else if (t == 57)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 1;
		}
		else if (t == 58)
		{
			uv_textures[0] = 11 + TEXTURE_WI * 3; 
			uv_textures[1] = 12 + TEXTURE_WI * 3; 
			uv_textures[2] = 11 + TEXTURE_WI * 3; 
			uv_textures[3] = 12 + TEXTURE_WI * 3; 
			uv_textures[4] = 11 + TEXTURE_WI * 2;
			uv_textures[5] = 11 + TEXTURE_WI * 2;
		}
		else if (t == 59)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 5;
		}
		else if (t == 60)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 0;
		}
		else if (t == 61)
		{
			uv_textures[0] = 12 + TEXTURE_WI * 2; 
			uv_textures[1] = 13 + TEXTURE_WI * 2; 
			uv_textures[2] = 14 + TEXTURE_WI * 2; 
			uv_textures[3] = 13 + TEXTURE_WI * 2; 
			uv_textures[4] = 14 + TEXTURE_WI * 3;
			uv_textures[5] = 14 + TEXTURE_WI * 3;
		}
		else if (t == 62)
		{
			uv_textures[0] = 13 + TEXTURE_WI * 3; 
			uv_textures[1] = 13 + TEXTURE_WI * 2; 
			uv_textures[2] = 14 + TEXTURE_WI * 2; 
			uv_textures[3] = 13 + TEXTURE_WI * 2; 
			uv_textures[4] = 14 + TEXTURE_WI * 3;
			uv_textures[5] = 14 + TEXTURE_WI * 3;
		}
		else if (t == 67)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 1;
		}
		else if (t == 78)
		{
			uv_textures[0] = 4 + TEXTURE_WI * 4; 
			uv_textures[1] = 4 + TEXTURE_WI * 4; 
			uv_textures[2] = 4 + TEXTURE_WI * 4; 
			uv_textures[3] = 4 + TEXTURE_WI * 4;
			// Type 78: sides take tile 68, the bottom tile 2 and the top tile 66.
			uv_textures[4] = 2;
			uv_textures[5] = 2 + TEXTURE_WI * 4;
		}
		else if (t == 79)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 3 + TEXTURE_WI * 4;
		}
		else if (t == 80)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 4;
		}
		else if (t == 81)
		{
			uv_textures[0] = 6 + TEXTURE_WI * 4; 
			uv_textures[1] = 6 + TEXTURE_WI * 4; 
			uv_textures[2] = 6 + TEXTURE_WI * 4; 
			uv_textures[3] = 6 + TEXTURE_WI * 4; 
			uv_textures[4] = 7 + TEXTURE_WI * 4;
			uv_textures[5] = 5 + TEXTURE_WI * 4;
		}
		else if (t == 82)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 6 + TEXTURE_WI * 0;
		}
		else if (t == 83)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 9 + TEXTURE_WI * 4;
		}
		else if (t == 93)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 10;
		}
		else if (t == 65)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 3 + TEXTURE_WI * 5;
		}
		else if (t == 99)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 9 + TEXTURE_WI * 11;
		}
		else if (t == 120)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 5 + TEXTURE_WI * 5;
		}
		else if (t == 122)
		{
			// 방사능 테스트 					
			if (FmStatSharp.is_edit_mode)
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 10 + TEXTURE_WI * 11;

			}
			else
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 11 + TEXTURE_WI * 11;
			}
		}
		else if (t == 123)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1 + TEXTURE_WI * 9;
		}
		else if (t == 124)
		{
			// Type 124 differs on the bottom and top: sides 208, bottom 224, top 176.
			uv_textures[0] = 0 + TEXTURE_WI * 13;
			uv_textures[1] = 0 + TEXTURE_WI * 13;
			uv_textures[2] = 0 + TEXTURE_WI * 13;
			uv_textures[3] = 0 + TEXTURE_WI * 13;
			uv_textures[4] = 0 + TEXTURE_WI * 14;
			uv_textures[5] = 0 + TEXTURE_WI * 11;
		}
		else if (t == 125)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 1;
		}
		else if (t == 126)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2;
		}
		else if (t == 127)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 0 + TEXTURE_WI * 4;
		}
		else if (t == 128)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 2 + TEXTURE_WI * 1;
		}
		else if (t == 256)
		{
			// A type of 256 fits in a short and survives the modulo; it maps to 12 + 16 * 5 = 92.
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 5;
		}    
		else if (t == 197)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 10 + TEXTURE_WI * 12;
		}
		else if (t == 199)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 13;
		}
		else if (t == 121)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 12;
		}
		else if (t == 204)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 12;
		}
		// 가구 텍스처 시작
		else if (t == 200)
		{
			// 가구 테스트
			if (FmStatSharp.is_edit_mode)
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 15;
			}
			else
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 0;
			}
		}
		else if (t == 201)
		{
			// 가구 테스트
			if (FmStatSharp.is_edit_mode)
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 1 + TEXTURE_WI * 15;
			}
			else
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 1;
			}
		}
		else if (t == 202)
		{
			// 가구 테스트
			if (FmStatSharp.is_edit_mode)
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 2 + TEXTURE_WI * 15;
			}
			else
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 2;
			}
		}
		else if (t == 203)
		{
			// 가구 테스트
			if (FmStatSharp.is_edit_mode)
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 3 + TEXTURE_WI * 15;
			}
			else
			{
				for (i = 0; i < 6; i++)
				 	uv_textures[i] = 0 + TEXTURE_WI * 3;
			}
		}
		else if (t == 205)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 12;
		}
		else if (t == 206)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 14 + TEXTURE_WI * 12;
		}
		else if (t == 207)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 14;
		}
		else if (t == 208)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 14;
		}
		else if (t == 100)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * 14;
		}
		else if (t == 101)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 14;
		}
		else if (t == 102)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 9 + TEXTURE_WI * 14;
		}
		else if (t == 103)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 10 + TEXTURE_WI * 14;
		}
		else if (t == 104)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * 13;
		}
		else if (t == 105)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 11 + TEXTURE_WI * 14;
		}
		else if (t == 106)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 14;
		}
		else if (t == 198)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 13;
		}
		else if (t == 107)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 9 + TEXTURE_WI * 13;
		}
		else if (t == 108)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 10 + TEXTURE_WI * 13;
		}
		else if (t == 109)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 11 + TEXTURE_WI * 13;
		}
		else if (t == 110)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 9 + TEXTURE_WI * 12;
		}
		else if (t == 111)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 11 + TEXTURE_WI * 12;
		}
		else if (t == 112)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 12;
		}
		else if (t == 113)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 11;
		}
		else if (t == 114)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 11;
		}
		else if (t == 115)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 14 + TEXTURE_WI * 11;
		}
		else if (t == 116)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 11;
		}
		else if (t == 117)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 11;
		}
		else if (t == 130)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 4 + TEXTURE_WI * 15;
		}
		else if (t == 131)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 5 + TEXTURE_WI * 15;
		}
		else if (t == 132)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 6 + TEXTURE_WI * 15;
		}
		else if (t == 133)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * 15;
		}
		else if (t == 134)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 15;
		}
		else if (t == 135)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 9 + TEXTURE_WI * 15;
		}
		else if (t == 136)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 10 + TEXTURE_WI * 15;
		}
		else if (t == 137)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 11 + TEXTURE_WI * 15;
		}
		else if (t == 138)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 15;
		}
		else if (t == 139)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 15;
		}
		else if (t == 140)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 14 + TEXTURE_WI * 15;
		}
		else if (t == 141)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 15;
		}
		else if (t == 142)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 13;
		}
		else if (t == 143)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 12;
		}
		else if (t == 144)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 14 + TEXTURE_WI * 12;
		}
		else if (t == 145)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 14;
		}
		else if (t == 146)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 14 + TEXTURE_WI * 14;
		}
		else if (t == 147)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 14;
		}
		else if (t == 148)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 13 + TEXTURE_WI * 13;
		}
		else if (t == 149)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 14 + TEXTURE_WI * 13;
		}
		else if (t == 118)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 15 + TEXTURE_WI * 13;
		}
		else if (t == 150)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 12 + TEXTURE_WI * 12;
		}
		else if (t == 154)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * 12;
		}
		else if (t == 151)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * 11;
		}
		else if (t == 152)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 7 + TEXTURE_WI * 15;
		}
		else if (t == 153)
		{
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 8 + TEXTURE_WI * 15;
		}
		// 아직 완성되지 않은 블록은 미확인 블록으로 표시된다.
		else
		{
			// Any type not listed, such as 54 or 55, or a negative value coming from a negative
			// bt, gets tile 6 on every face.
			for (i = 0; i < 6; i++)
			 	uv_textures[i] = 6;
		}
	}
}
