using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : EngineTest
{
	// The level scene's part that MyField needs: the controller with the terrain parameters, and the player.
	static generate_terrain_params level(int fld_size, int chunk_h, int chunk_v)
	{
		GameObject go = new GameObject("GameController");
		generate_terrain_params p = go.AddComponent<generate_terrain_params>();
		p.fld_size = fld_size;
		p.chunk_h_size = chunk_h;
		p.chunk_v_size = chunk_v;
		go.AddComponent<lordevan_mine_controller>();
		lordevan_mine_controller.player_obj = new GameObject("Player");
		MyField.is_gene_terrain = true;
		MyField.CHUNKSZ = 16;
		return p;
	}

	static short[] generate(int seed, string map)
	{
		generate_terrain_params p = level(1, 2, 2);
		p.perlin_seed = seed;
		p.is_generate_terrain = p.is_generate_sea = p.is_generate_cave = true;
		FmStatManager.current_fm_file_path = map + ".fhd";
		MyField.load_fhd_file();
		MyField.load_fld(MyField.flds[0, 0]);
		return MyField.flds[0, 0].blocks;
	}

	static int count(short[] blocks, int type) { return blocks.Count(b => b % 10000 == type); }

	[Fact]
	public void terrain_generation_gives_the_same_world_for_the_same_seed()
	{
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
		generate_terrain_params p = level(1, 4, 2);
		p.perlin_seed = 2;
		p.is_generate_terrain = p.is_generate_kusa = p.is_put_plan_objs = p.is_generate_tree = p.is_generate_watch_tower = true;
		FmStatManager.current_fm_file_path = "features.fhd";
		MyField.load_fhd_file();
		MyField.load_fld(MyField.flds[0, 0]);
		short[] blocks = MyField.flds[0, 0].blocks;
		Assert.Equal(0, count(blocks, 8));
		Assert.True(count(blocks, 256) > 0);
		Assert.True(count(blocks, 17) > 0);
		Assert.True(count(blocks, 65) > 0);
		Assert.True(count(blocks, 20) > 0);
		Assert.True(count(blocks, 4) > 0);

		p = level(1, 4, 2);
		FmStatManager.current_fm_file_path = "flat.fhd";
		MyField.load_fhd_file();
		MyField.load_fld(MyField.flds[0, 0]);
		blocks = MyField.flds[0, 0].blocks;
		Assert.Equal(new[] { 0, 1, 7 }, blocks.Distinct().Select(b => (int)b).OrderBy(b => b));
	}

	[Fact]
	public void a_blank_edit_map_has_the_floor_and_eight_spawn_markers()
	{
		level(1, 2, 2);
		FmStatSharp.is_edit_mode = true;
		FmStatManager.map_edit_chunk_wsize = 3;
		FmStatManager.map_edit_chunk_vsize = 2;
		FmStatManager.current_fm_file_path = "blank.fm";
		MyField.load_fm_file();
		MyField.load_fld(MyField.flds[0, 0]);
		Assert.Equal(48, MyField.CHUNKMAX * MyField.CHUNKSZ);
		Assert.Equal(8, count(MyField.flds[0, 0].blocks, 199));
		Assert.Equal(199, MyField.getBlock(3, 4, 3));
	}
}
