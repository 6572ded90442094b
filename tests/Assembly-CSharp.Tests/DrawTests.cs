/*
 * Checks how blocks set in blank worlds from WorldTests.blank_world are turned into chunk meshes.
 * After a frame, each test reads the meshes back to count faces, check vertex positions and see
 * that plants and water get meshes of their own. It also covers redraws across chunk edges, block
 * damage from hits and explosions, atlas UV lookups, distance culling and the edit-mode-only
 * button. upper(x) gives chunk (x, 1, 0), where the test blocks are placed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrawTests : EngineTest
{
	static Mesh mesh(GameObject obj) { return obj.GetComponent<MeshFilter>().mesh; }

	/// <summary>
	/// Each face is one quad of four vertices, so 40 vertices count as 10 faces. A destroyed object
	/// counts as 0.
	/// </summary>
	static int faces(GameObject obj) { return obj ? mesh(obj).vertices.Length / 4 : 0; }

	// Chunk (0, 1, 0) of a blank 32-block world: air from y 16 up.
	static Chunk upper(int x)
	{
		return MyField.getChunk(x, 1, 0);
	}

	[Fact]
	public void the_world_is_drawn_with_faces_open_to_air_plants_and_water_in_their_own_meshes()
	{
		WorldTests.blank_world("draw.fm");
		// Two touching blocks of id 3 show 6 + 6 − 2 = 10 faces, because the shared pair is
		// hidden.
		MyField.setBlock(5, 20, 5, 3);
		MyField.setBlock(6, 20, 5, 3);
		MyField.setBlock(8, 20, 8, 37);
		MyField.setBlock(10, 20, 10, 8);
		// A checkerboard over x 17 to 31, y 16 to 31 and z 0 to 15 leaves about 1920 blocks with
		// every face open. That is about 46,000 vertices, well above short.MaxValue, and the test
		// expects the chunk to be built without exceptions.
		for (int x = 17; x < 32; x++)
			for (int y = 16; y < 32; y++)
				for (int z = 0; z < 16; z++)
					if ((x + y + z) % 2 == 0) MyField.setBlock(x, y, z, 3);
		EngineHost.Frame();
		Assert.True(verts(upper(1).block_obj).Length > short.MaxValue);
		Chunk c = upper(0);
		Assert.Equal(10, faces(c.block_obj));
		// Ten faces make 20 triangles, so the mesh should hold 60 indices.
		Assert.Equal(36 * 10 / 6, mesh(c.block_obj).triangles.Length);
		Assert.Equal(new Vector3(0, 16, 0), c.block_obj.transform.position);
		// The plant block (37) and the water block (8) land in item_obj and water_obj, not in the
		// block mesh.
		Assert.Equal(2, faces(c.item_obj));
		Assert.Equal(6, faces(c.water_obj));
		// Vertices are relative to the chunk origin at (0, 16, 0). Block (5, 20, 5) is at local
		// (5, 4, 5), and the mesh is expected to contain (4, 4, 4).
		Assert.Contains(new Vector3(4, 4, 4), mesh(c.block_obj).vertices);
		Assert.NotNull(c.block_obj.GetComponent<MeshCollider>());
		Assert.Empty(EngineHost.exceptions);
	}

	static Vector3[] verts(GameObject obj) { return mesh(obj).vertices; }

	static ChunkMaker maker(GameObject obj) { return obj.GetComponent<ChunkMaker>(); }

	[Fact]
	public void slopes_and_panels_take_their_shape_in_each_rotation_and_the_blueprint_spaces_blocks_out()
	{
		WorldTests.blank_world("shapes.fm");
		Chunk c = upper(0);
		string[] shapes = new string[8];
		for (int r = 0; r < 4; r++)
		{
			// For each r, r * 10000 is added to ids 53 and 65, the four rotations in the test
			// name. The slope at x 5 and the panel at x 9 are told apart by whether a vertex has x
			// below or above 7.
			MyField.setBlock(5, 20, 5, (short)(53 + r * 10000));
			MyField.setBlock(9, 20, 9, (short)(65 + r * 10000));
			c.needBlockUpdate = true;
			EngineHost.Frame();
			Vector3[] v = verts(c.block_obj);
			shapes[r] = string.Join(";", v.Where(p => p.x < 7).OrderBy(p => p.x).ThenBy(p => p.y).ThenBy(p => p.z).Distinct());
			shapes[4 + r] = string.Join(";", v.Where(p => p.x > 7).OrderBy(p => p.x).ThenBy(p => p.y).ThenBy(p => p.z).Distinct());
		}
		// All eight vertex sets must differ: four rotations of each shape, and the two shapes from
		// each other.
		Assert.Equal(8, shapes.Distinct().Count());
		Assert.DoesNotContain(new Vector3(4, 5, 5), verts(c.block_obj).Where(p => p.x < 7));

		MyField.setBlock(5, 20, 5, 3);
		// The blueprint mode is set on the chunk's own block object, which is then rebuilt from
		// the chunk's data with SetField.
		GameObject print = c.block_obj;
		print.GetComponent<ChunkMaker>().objmode = 4;
		MyField.getBothBox(c, 0, 16, 0, 16, 32, 16);
		maker(print).SetField(c.blocks, c.lights, c.size);
		// The vertex is compared within 1e-4 because the expected corner is a fractional position.
		Assert.Contains(verts(print), v => (v - new Vector3(4.4f, 3.3f, 4)).magnitude < 1e-4f);
	}

	[Fact]
	public void a_changed_block_redraws_its_chunk_and_the_one_across_the_edge()
	{
		WorldTests.blank_world("redraw.fm");
		MyField.setBlock(16, 20, 5, 3);
		MyField.setBlock(17, 20, 5, 3);
		EngineHost.Frame();
		// The blocks at x 16 and 17 sit in different chunks. Each chunk draws 5 faces because the
		// face across the edge is hidden.
		Assert.Equal(5, faces(upper(0).block_obj));
		Assert.Equal(5, faces(upper(1).block_obj));
		lordevan_mine_controller.chunk_set_block(0, 17, 20, 5, true);
		EngineHost.Frame();
		Assert.Equal(0, faces(upper(1).block_obj));
		// Clearing x 17 empties chunk 1 and opens the hidden side of the x 16 block, so chunk 0
		// now draws 6 faces.
		Assert.Equal(6, faces(upper(0).block_obj));
	}

	[Fact]
	public void hits_break_a_world_block_at_its_hit_points()
	{
		WorldTests.blank_world("damage.fm");
		MyField.setBlock(5, 20, 5, 3);
		EngineHost.Frame();
		float[] hit = { 5, 4.5f, 19.5f, 4.5f };
		// Three hits leave block 3 in place, and the fourth hit clears it.
		for (int i = 0; i < 3; i++) maker(upper(0).block_obj).Damage(hit);
		Assert.Equal(3, MyField.getBlock(5, 20, 5));
		maker(upper(0).block_obj).Damage(hit);
		Assert.Equal(0, MyField.getBlock(5, 20, 5));
		EngineHost.Frame();
		Assert.Equal(0, faces(upper(0).block_obj));
		// Network.peerType is not set in this test, so no RPC line is expected.
		Assert.DoesNotContain(EngineHost.log, l => l.StartsWith("RPC"));
	}

	[Fact]
	public void an_explosion_breaks_a_block_object_and_a_network_game_sends_the_change()
	{
		WorldTests.blank_world("object.fm");
		MyField.setBlock(5, 20, 5, 53 + 10000);
		MyField.setBlock(5, 21, 5, 3);
		EngineHost.Frame();
		Chunk c = upper(0);
		c.allocate_damages();
		GameObject obj = new GameObject("block_object", typeof(MeshFilter), typeof(MeshRenderer), typeof(NetworkView));
		ChunkMaker m = obj.AddComponent<ChunkMaker>();
		// A ChunkMaker in objmode 5 bound to chunk c acts as the block object the explosion hits.
		m.objmode = 5;
		m.chunk = c;
		EngineHost.Frame();
		Network.peerType = NetworkPeerType.Server;
		for (int i = 0; i < 4; i++) obj.SendMessage("exp_damage", new float[] { 5, 4.5f, 4.5f, 4.5f });
		// c.getBlock takes chunk coordinates, so world y 20 and 21 are read back as 5 and 6. Both
		// the object block and the block above it are expected to be cleared.
		Assert.Equal(0, c.getBlock(5, 5, 5));
		Assert.Equal(0, c.getBlock(5, 6, 5));
		Assert.Contains("RPC rpc_block_change Others", EngineHost.log);
		EngineHost.Frame();
		Assert.Equal(0, faces(obj));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void each_block_id_gets_its_atlas_tiles()
	{
		ChunkMaker.select_uv(2);
		// Block 2 gets tile 3 on four faces and two other tiles on the last two. Block 10127, read
		// through select_uv2, gets tile 64 on all six faces.
		Assert.Equal(new[] { 3, 3, 3, 3, 2, 2 + 16 * 9 }, ChunkMaker.uv_textures);
		ChunkMaker.select_uv2(10000 + 127);
		Assert.Equal(Enumerable.Repeat(64, 6), ChunkMaker.uv_textures);
		float[] uvs = new float[4];
		ChunkMaker.calcUVs(17, uvs);
		// Tile 17 in a 16-wide atlas is column 1, row 1. Its u is 1/16 and its v is 1 − 2/16,
		// counted from the top, each moved in by 0.001.
		Assert.Equal(new[] { 1 / 16f + 0.001f, 1 - 2 / 16f + 0.001f }, uvs.Take(2));
	}

	[Fact]
	public void far_chunks_hide_their_renderer_and_collider()
	{
		WorldTests.blank_world("far.fm");
		MyField.setBlock(5, 20, 5, 3);
		lordevan_mine_controller.player_transform.position = new Vector3(400, 0, 0);
		EngineHost.Frame();
		// At x 400 the chunk's renderer and MeshCollider are off.
		Assert.False(upper(0).block_obj.renderer.enabled);
		Assert.False(upper(0).block_obj.GetComponent<MeshCollider>().enabled);
		lordevan_mine_controller.player_transform.position = new Vector3(10, 0, 0);
		// The chunk is marked for update before the frame in which its renderer is expected to be
		// back on.
		upper(0).needBlockUpdate = true;
		EngineHost.Frame();
		Assert.True(upper(0).block_obj.renderer.enabled);
	}

	[Fact]
	public void the_block_mode_button_stays_only_in_edit_mode()
	{
		GameObject play = new GameObject("button", typeof(lordevan_block_mode_button));
		EngineHost.Frame();
		// Outside edit mode the button's object is destroyed within one frame.
		Assert.False(play);
		FmStatSharp.is_edit_mode = true;
		GameObject edit = new GameObject("button", typeof(lordevan_block_mode_button));
		EngineHost.Frame();
		Assert.True(edit);
	}
}
