/*
 * Tests world creation and block storage through LevelScene.make, which builds a map and its field
 * grid, and MyField, which holds the loaded fields and reads and writes blocks. Each test makes a
 * map, loads a field with load_fld, and checks block values, the files under data_dir, or what
 * comes back after EngineHost.Reset and a second make. Edit-mode maps take their size from the
 * FmStatManager chunk counts and flags in FmStatSharp, so tests using them set those values first.
 * Block values above 10000 are compared through their remainder by 10000, as count does.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : EngineTest
{
	/// <summary>
	/// Makes a map with the given seed, with terrain, sea and cave generation turned on, loads its
	/// first field and returns that field's block array.
	/// </summary>
	static short[] generate(int seed, string map)
	{
		LevelScene.make(map + ".fhd", setup: p => { p.perlin_seed = seed; p.is_generate_terrain = p.is_generate_sea = p.is_generate_cave = true; });
		MyField.load_fld(MyField.flds[0, 0]);
		return MyField.flds[0, 0].blocks;
	}

	static int count(short[] blocks, int type) { return blocks.Count(b => b % 10000 == type); }

	[Fact]
	public void terrain_generation_gives_the_same_world_for_the_same_seed()
	{
		// The same seed in two maps must give equal arrays, while another seed gives a different
		// one. A generated map also has 7 at y = 0, the edit floor block at y = 2 and at least one
		// 8, and it writes a field file under its own folder.
		short[] a = generate(7, "a");
		short[] b = generate(7, "b");
		short[] c = generate(8, "c");
		Assert.Equal(a, b);
		Assert.NotEqual(a, c);
		Assert.Equal(7, MyField.getBlock(5, 0, 5));
		Assert.Equal(lordevan_block_util.edit_mode_floor_block, MyField.getBlock(5, 2, 5));
		Assert.Contains((short)8, a);
		Assert.True(File.Exists(Path.Combine(data_dir, "c", "field", "0_0.fld")));
	}

	[Fact]
	public void the_feature_toggles_decide_what_is_generated()
	{
		// The trailing numbers are the three sizes that FLDMAX, CHUNKMAX and CHUNKVMAX report in
		// the fhd test. With sea off no 8 appears, while each listed type (256, 17, 65, 20 and 4)
		// appears at least once.
		LevelScene.make("features.fhd", 1, 4, 2, p => { p.perlin_seed = 2; p.is_generate_terrain = p.is_generate_kusa = p.is_put_plan_objs = p.is_generate_tree = p.is_generate_watch_tower = true; });
		MyField.load_fld(MyField.flds[0, 0]);
		short[] blocks = MyField.flds[0, 0].blocks;
		Assert.Equal(0, count(blocks, 8));
		Assert.True(count(blocks, 256) > 0);
		Assert.True(count(blocks, 17) > 0);
		Assert.True(count(blocks, 65) > 0);
		Assert.True(count(blocks, 20) > 0);
		Assert.True(count(blocks, 4) > 0);

		// With every toggle off, only 0, 1 and 7 occur.
		LevelScene.make("flat.fhd", 1, 4, 2);
		MyField.load_fld(MyField.flds[0, 0]);
		blocks = MyField.flds[0, 0].blocks;
		Assert.Equal(new[] { 0, 1, 7 }, blocks.Distinct().Select(b => (int)b).OrderBy(b => b));

		// With sea and caves on, the count of 8 blocks equals four full 64 by 64 layers, 64 being
		// four chunks across.
		LevelScene.make("sea_caves.fhd", 1, 4, 2, p => { p.perlin_seed = 2; p.is_generate_sea = p.is_generate_cave = true; });
		MyField.load_fld(MyField.flds[0, 0]);
		Assert.Equal(64 * 64 * 4, count(MyField.flds[0, 0].blocks, 8));
	}

	[Fact]
	public void a_blank_edit_map_has_the_floor_and_eight_spawn_markers()
	{
		FmStatSharp.is_edit_mode = true;
		// A width of 3 chunks shows up as CHUNKMAX * CHUNKSZ = 48. A blank edit map holds eight
		// 199 markers, one of them at (3, 4, 3).
		FmStatManager.map_edit_chunk_wsize = 3;
		FmStatManager.map_edit_chunk_vsize = 2;
		LevelScene.make("blank.fm");
		MyField.load_fld(MyField.flds[0, 0]);
		Assert.Equal(48, MyField.CHUNKMAX * MyField.CHUNKSZ);
		Assert.Equal(8, count(MyField.flds[0, 0].blocks, 199));
		Assert.Equal(199, MyField.getBlock(3, 4, 3));
	}

	// A blank 32 x 32 x 32 edit map, loaded.
	internal static void blank_world(string map)
	{
		FmStatSharp.is_edit_mode = true;
		FmStatManager.map_edit_chunk_wsize = 2;
		FmStatManager.map_edit_chunk_vsize = 2;
		LevelScene.make(map);
		MyField.load_fld(MyField.flds[0, 0]);
	}

	[Fact]
	public void blocks_are_read_and_written_inside_the_world_only()
	{
		blank_world("access.fm");
		// The upper corner of fill is exclusive, so x runs from 4 to 6 and (7, 5, 5) stays 0.
		MyField.fill(4, 3, 4, 7, 6, 6, 5);
		Assert.Equal(5, MyField.getBlock(6, 5, 5));
		Assert.Equal(0, MyField.getBlock(7, 5, 5));
		// setBlock returns the block it replaced, 5 here. The world position (5.5, 4.2, 4.9) is
		// expected to resolve to that same cell.
		Assert.Equal(5, MyField.setBlock(6, 5, 5, 20));
		Assert.Equal(20, MyField.getCurrentBlock(new Vector3(5.5f, 4.2f, 4.9f)));
		// The expected heights are the topmost filled cell of each column: 5 from the fill and 2
		// from the floor layer.
		Assert.Equal(new Vector3(5, 5, 5), MyField.getFloorPos(5, 5));
		Assert.Equal(new Vector3(10, 2, 10), MyField.getFloorPos(10, 10));
		// Reads outside the 32-block world return -1 on any axis, and from world positions too. A
		// write outside returns 0.
		Assert.Equal(-1, MyField.getBlock(-1, 5, 5));
		Assert.Equal(-1, MyField.getBlock(5, 32, 5));
		Assert.Equal(-1, MyField.getCurrentBlock(new Vector3(40, 1, 1)));
		Assert.Equal(0, MyField.setBlock(32, 5, 5, 3));
		// Writes mark the field as needing a save.
		Assert.True(MyField.flds[0, 0].need_save);
	}

	[Fact]
	public void an_fm_level_saves_and_loads_back_block_for_block_with_the_player_as_spawn()
	{
		blank_world("castle.fm");
		MyField.fill(5, 5, 5, 9, 8, 9, 4);
		// The player position is stored with the map. After Reset and a fresh make of the same
		// name, the blocks and player position come back and eight player_spawn objects exist.
		lordevan_mine_controller.player_obj.transform.position = new Vector3(12, 6, 14);
		MyField.save_file_to_storage();
		// Cloned so that the comparison after reloading uses the values as they were saved.
		short[] saved = (short[])MyField.flds[0, 0].blocks.Clone();
		EngineHost.Reset(data_dir);
		LevelScene.make("castle.fm");
		Assert.Equal(saved, MyField.flds[0, 0].blocks);
		Assert.Equal(new Vector3(12, 6, 14), lordevan_mine_controller.player_obj.transform.position);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("player_spawn").Length);
	}

	[Fact]
	public void an_fhd_map_keeps_a_header_and_one_file_a_field()
	{
		LevelScene.make("wide.fhd", 2, 1, 2);
		MyField.load_fld(MyField.flds[1, 1]);
		// With 16-block chunks and one chunk per field, (20, 9, 30) falls in field [1, 1], since
		// 20 / 16 and 30 / 16 both give 1.
		MyField.setBlock(20, 9, 30, 45);
		MyField.save_all_fields();
		// The block was written to disk by save_all_fields before the unload. An unloaded field
		// then reads -1, just as out-of-range cells do.
		MyField.unload_fld(MyField.flds[1, 1]);
		Assert.Equal(-1, MyField.getBlock(20, 9, 30));
		MyField.save_file_to_storage();
		// A 2 by 2 field grid gives four files in the field folder.
		Assert.Equal(4, Directory.GetFiles(Path.Combine(data_dir, "wide", "field")).Length);

		EngineHost.Reset(data_dir);
		// The sizes passed on reopening are ignored: the header's 2, 1, 2 take effect, and the
		// saved block and the floor come back.
		LevelScene.make("wide.fhd", 1, 5, 1);
		Assert.Equal(new[] { 2, 1, 2 }, new[] { MyField.FLDMAX, MyField.CHUNKMAX, MyField.CHUNKVMAX });
		MyField.load_fld(MyField.flds[1, 1]);
		Assert.Equal(45, MyField.getBlock(20, 9, 30));
		Assert.Equal(lordevan_block_util.edit_mode_floor_block, MyField.getBlock(20, 2, 30));
	}

	static string plan_path(string name) { return Path.Combine(Application.streamingAssetsPath, name); }

	[Theory]
	[InlineData(0, 10, 20, 9, 17)]
	[InlineData(1, 10, 20, 7, 21)]
	[InlineData(2, 10, 20, 11, 23)]
	[InlineData(3, 10, 20, 13, 19)]
	public void a_scanned_region_is_placed_back_at_each_rotation(int rot, int px, int pz, int x, int z)
	{
		// Three marked cells in the region from (0, 5, 0) to (2, 6, 3) are scanned as a text plan
		// and a binary plan, then placed with their origin at (px, 10, pz) and (px, 20, pz). The
		// origin cell 17 stays at (px, pz) for every rotation while other offsets turn. Rotation 2
		// keeps (x, z) as scanned, 0 gives (-x, -z), 1 gives (-z, x) and 3 gives (z, -x). For
		// example, the 5 block's offset (1, 3) at rotation 0 lands at (10 - 1, 20 - 3) = (9, 17).
		blank_world("plans.fm");
		MyField.setBlock(1, 5, 3, 5);
		MyField.setBlock(0, 5, 0, 17);
		// This block is checked after placement through its remainder, 53. Its offset (2, 0)
		// follows the same rotation rule, one layer up.
		MyField.setBlock(2, 6, 0, 53 + 10000);
		string text = plan_path("scan_test.plan"), bin = plan_path("scan_test.fpl");
		try
		{
			MyField.scan_area(0, 5, 0, 2, 6, 3, text);
			MyField.scan_area_bin(0, 5, 0, 2, 6, 3, bin);
			MyField.LoadPlanFile("scan_test.plan", new Vector3(px, 10, pz), false, false, rot);
			MyField.LoadPlanFile("scan_test.fpl", new Vector3(px, 20, pz), false, false, rot);
		}
		finally { File.Delete(text); File.Delete(bin); }
		Assert.Equal(5, MyField.getBlock(x, 10, z));
		Assert.Equal(5, MyField.getBlock(x, 20, z));
		Assert.Equal(17, MyField.getBlock(px, 10, pz));
		Assert.Equal(53, MyField.getBlock(rot == 1 || rot == 2 ? px + (rot == 2 ? 2 : 0) : px - 2 * (rot == 0 ? 1 : 0), 11, rot == 1 || rot == 3 ? pz + (rot == 1 ? 2 : -2) : pz) % 10000);
	}

	[Fact]
	public void water_runs_sideways_and_down_into_air()
	{
		blank_world("water.fm");
		// A block of type 8 is placed in open air with a 3 beside it on two sides. One scan of its
		// chunk spreads it into each air neighbour and the cell below, but not upward and not over
		// the 3 blocks, and flags the chunk for further water updates.
		MyField.setBlock(20, 8, 20, 8);
		MyField.setBlock(20, 7, 19, 3);
		MyField.setBlock(19, 8, 20, 3);
		Chunk chunk = MyField.getChunk(1, 0, 1);
		// The box spans the chunk's own 16-block cube: chunk (1, 0, 1) covers x 16 to 32, y 0 to
		// 16 and z 16 to 32.
		MyField.getBothBox(chunk, chunk.chx * 16, chunk.chy * 16, chunk.chz * 16, (chunk.chx + 1) * 16, (chunk.chy + 1) * 16, (chunk.chz + 1) * 16);
		chunk.scan_chunk_blocks();
		Assert.Equal(3, MyField.getBlock(19, 8, 20));
		Assert.Equal(8, MyField.getBlock(21, 8, 20));
		Assert.Equal(8, MyField.getBlock(20, 8, 19));
		Assert.Equal(8, MyField.getBlock(20, 8, 21));
		Assert.Equal(8, MyField.getBlock(20, 7, 20));
		Assert.Equal(0, MyField.getBlock(20, 9, 20));
		Assert.Equal(3, MyField.getBlock(20, 7, 19));
		Assert.True(chunk.needWaterUpdate);
	}

	[Theory]
	[InlineData(false, 2, 2)]
	[InlineData(true, 2, 0)]
	public void the_stage_background_sets_the_fog_and_sky_of_its_index(bool edit, int index, int shown)
	{
		// In edit mode the background is expected to use index 0 whatever index is stored.
		// Otherwise the stored index picks the fog color and the sky material.
		FmStatSharp.is_edit_mode = edit;
		FmStatSharp.stage_background_index = index;
		GameObject go = new GameObject("background");
		go.SetActive(false);
		init_stage_background bg = go.AddComponent<init_stage_background>();
		bg.fog_colors = new[] { Color.white, Color.red, Color.blue };
		bg.sky_materials_r = new[] { "sky_day", "sky_dusk", "sky_night" };
		bg.sky_obj = new GameObject("sky", typeof(Renderer));
		go.SetActive(true);
		EngineHost.Frame();
		Assert.Equal(bg.fog_colors[shown], RenderSettings.fogColor);
		Assert.Equal(bg.sky_materials_r[shown], bg.sky_obj.renderer.material.name);
	}

	[Fact]
	public void a_plan_entry_shows_its_title_date_and_screenshot()
	{
		// Writes a 4 by 3 PNG as house/screenshot.png under data_dir. set_info is expected to load
		// it, and the unusual size shows it is that file.
		Directory.CreateDirectory(Path.Combine(data_dir, "house"));
		Texture2D shot = new Texture2D(4, 3);
		File.WriteAllBytes(Path.Combine(data_dir, "house", "screenshot.png"), shot.EncodeToPNG());
		GameObject go = new GameObject("entry");
		entry_plan_file entry = go.AddComponent<entry_plan_file>();
		entry.title_obj = new GameObject("title").AddComponent<UnityEngine.UI.Text>();
		entry.created_time_text = new GameObject("created").AddComponent<UnityEngine.UI.Text>();
		entry.updated_time_text = new GameObject("updated").AddComponent<UnityEngine.UI.Text>();
		entry.screen_image = new GameObject("screen").AddComponent<UnityEngine.UI.RawImage>();
		// The title comes from the third argument, and the updated label puts UPDATED : before the
		// last argument.
		entry.set_info("house.plan", "house.plan", "house", "2026/01/02", "2026/03/04");
		Assert.Equal("house", entry.title_obj.text);
		Assert.Equal("UPDATED : 2026/03/04", entry.updated_time_text.text);
		Assert.Equal(4, ((Texture2D)entry.screen_image.texture).width);
		Assert.Equal(3, ((Texture2D)entry.screen_image.texture).height);
	}
}
