/*
 * Drives whole levels frame by frame through EngineHost and then reads the resulting world through
 * MyField, the saved field and map files, and the chunk meshes. Each test first builds a world,
 * with WorldTests.blank_world or LevelScene.make, and runs at least one frame before editing
 * blocks or moving the player. The static player setter moves the transform that the chunk and
 * field streaming follow. play_and_leave resets the engine, plays a map and loads menu_result, so
 * the maps tests can reopen a map in a fresh level and see what the previous visit saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The world as a level runs it: water, the chunks and fields around the player, the player's maps saved.
public class LevelWorldTests : EngineTest
{
	/// <summary>
	/// Moving this transform is all it takes for the next frame's chunk and field updates to act as
	/// if the player had walked there.
	/// </summary>
	static Vector3 player { set { lordevan_mine_controller.player_transform.position = value; } }

	// A client's water comes from the server.
	[Theory]
	[InlineData(NetworkPeerType.Disconnected, 8)]
	[InlineData(NetworkPeerType.Client, 0)]
	public void water_put_in_a_level_flows_over_the_frames_across_chunk_borders(NetworkPeerType peer, int far)
	{
		WorldTests.blank_world("flow.fm");
		// The peer type is set only after the level's first frame. Running 120 frames lets water
		// placed at (14, 3, 14) spread. Offline it must reach x = 20 and z = 9, six and five cells
		// away across chunk borders. As a client, no water appears there at all.
		EngineHost.Frame();
		Network.peerType = peer;
		lordevan_mine_controller.chunk_set_block(8, 14, 3, 14, false);
		EngineHost.Frames(120);
		Assert.Equal(far, MyField.getBlock(20, 3, 14));
		Assert.Equal(far, MyField.getBlock(14, 3, 9));
		// The water must not climb above its source cell, and the edit-mode floor under it must
		// stay in place.
		Assert.Equal(0, MyField.getBlock(14, 4, 14));
		Assert.Equal(lordevan_block_util.edit_mode_floor_block, MyField.getBlock(14, 2, 14));
	}

	[Fact]
	public void chunks_far_from_the_player_hide_as_the_player_walks_away_and_show_again()
	{
		WorldTests.blank_world("walk_far.fm");
		MyField.setBlock(5, 20, 5, 3);
		EngineHost.Frame();
		// The same Renderer is kept across frames, so the later asserts see that chunk toggled on
		// and off rather than rebuilt.
		Renderer r = MyField.getChunk(0, 1, 0).block_obj.renderer;
		Assert.True(r.enabled);
		player = new Vector3(400, 20, 0);
		EngineHost.Frame();
		Assert.False(r.enabled);
		player = new Vector3(10, 20, 0);
		EngineHost.Frame();
		Assert.True(r.enabled);
	}

	[Fact]
	public void far_fields_are_saved_and_unloaded_and_come_back_with_their_edits()
	{
		LevelScene.make("trail.fhd", 5, 1, 2);
		EngineHost.Frame();
		lordevan_mine_controller.chunk_set_block(45, 3, 9, 3, false);
		// The player walks from x = 8 to x = 72 in steps of 8, one frame per step, so fields are
		// streamed out one at a time.
		for (int x = 8; x < 80; x += 8) { player = new Vector3(x, 20, 8); EngineHost.Frame(); }
		Assert.False(MyField.flds[0, 0].loaded);
		// After field 0,0 is unloaded and the chunks are updated, reading a cell in it gives -1.
		// The edited block 45 must still be present in its saved 0_0.fld file.
		MyField.update_all_chunks();
		Assert.Equal(-1, MyField.getBlock(3, 9, 3));
		Assert.Contains((short)45, LordevanNbt.load_field(Path.Combine(data_dir, "trail", "field", "0_0.fld")).blocks);
		// Walking back reloads the field, and the edit must come back from disk.
		for (int x = 72; x > 0; x -= 8) { player = new Vector3(x, 20, 8); EngineHost.Frame(); }
		Assert.Equal(45, MyField.getBlock(3, 9, 3));
	}

	/// <summary>
	/// A block of 0 or less plays the map without any edit. Loading menu_result is the step that
	/// leaves the level, and the callers rely on it to save their edit at (10, 10, 10).
	/// </summary>
	static void play_and_leave(string map, int block)
	{
		// The engine is reset first, so nothing from the menu scene or the previous level survives
		// into this visit.
		EngineHost.Reset();
		LevelScene.make(map);
		EngineHost.Frame();
		if (block > 0) lordevan_mine_controller.chunk_set_block(block, 10, 10, 10, false);
		Application.LoadLevel("menu_result");
		EngineHost.Frame();
	}

	[Fact]
	public void the_players_new_maps_are_listed_after_their_level_with_the_edits_made_there()
	{
		map_edit m = ChoosingTests.editor_scene();
		m.input_field_new_map.text = "fort";
		m.create_new_map_and_play();
		// The first visit to the new map places block 4. The second visit, opened from the
		// editor's list, makes no edit, yet still finds the 4.
		play_and_leave(FmStatManager.current_fm_file_path, 4);
		m = ChoosingTests.editor_scene();
		ChoosingTests.kids<entry_mapedit>(m.contents_map).Single(e => e.header_file_name == "fort.fm").button_select();
		m.play_current_map();
		play_and_leave(FmStatManager.current_fm_file_path, 0);
		Assert.Equal(4, MyField.getBlock(10, 10, 10));

		ugui_adventure_ui ui = ChoosingTests.adventure_scene();
		ui.input_field_new_map.text = "island";
		ui.create_new_map_and_play();
		// The adventure menu follows the same round trip as the editor, with block 5 and a map
		// found by its directory name.
		play_and_leave(FmStatManager.current_fm_file_path, 5);
		ui = ChoosingTests.adventure_scene();
		ChoosingTests.kids<entry_adv_map>(ui.contents_map).Single(e => e.dir_name == "island").button_select();
		ui.play_current_map();
		play_and_leave(FmStatManager.current_fm_file_path, 0);
		Assert.Equal(5, MyField.getBlock(10, 10, 10));

		// A stage game in mode 1 is played and left with an edit, but no stage_hills.fm copy may
		// be written into the data directory.
		LordevanGameMode.SetGemeMode(1, GameParams.GetGameStage("1"));
		play_and_leave(FmStatManager.current_fm_file_path, 4);
		Assert.False(File.Exists(Path.Combine(data_dir, "stage_hills.fm")));
	}

	[Fact]
	public void a_map_being_edited_is_written_at_its_start_and_saved_when_the_app_quits()
	{
		// Edit mode is on before the scene is made, so the map file already exists after the first
		// frame. The later block edit reaches the file only through EngineHost.Quit.
		FmStatSharp.is_edit_mode = true;
		LevelScene.make("quit.fm");
		EngineHost.Frame();
		Assert.True(File.Exists(Path.Combine(data_dir, "quit.fm")));
		lordevan_mine_controller.chunk_set_block(4, 10, 10, 10, false);
		EngineHost.Quit();
		Assert.Equal(4, LordevanNbt.load_map2(Path.Combine(data_dir, "quit.fm")).blocks[MyField.toIndex(10, 10, 10, 48)]);
	}

	[Fact]
	public void a_shadowed_level_after_a_level_without_shadows_is_drawn()
	{
		// Clearing these puts the chunk mesh builder back in its first-start state, so the
		// unshadowed level is the first one it builds.
		ChunkMaker.is_initialized = false;
		ChunkMaker.colors = null;
		FmStatSharp.is_block_shadow = false;
		WorldTests.blank_world("plain.fm");
		EngineHost.Frame();
		FmStatSharp.is_block_shadow = true;
		WorldTests.blank_world("shaded.fm");
		MyField.setBlock(5, 20, 5, 3);
		EngineHost.Frame();
		// Building the shaded level after the plain one must throw nothing. Its chunk mesh must
		// carry 24 vertex colors.
		Assert.Empty(EngineHost.exceptions);
		Assert.Equal(24, MyField.getChunk(0, 1, 0).block_obj.GetComponent<MeshFilter>().mesh.colors.Length);
	}

	[Fact]
	public void a_slope_at_rotation_3_spans_its_whole_cell()
	{
		WorldTests.blank_world("slope.fm");
		MyField.setBlock(5, 20, 5, 53 + 30000);
		EngineHost.Frame();
		Vector3[] v = MyField.getChunk(0, 1, 0).block_obj.GetComponent<MeshFilter>().mesh.vertices;
		// Shifted by 4, the slope mesh's distinct x positions must be exactly 0, 0.5 and 1, so it
		// covers the whole one-unit width.
		Assert.Equal(new[] { 0f, 0.5f, 1f }, v.Select(p => p.x - 4).Distinct().OrderBy(x => x));
	}

	[Fact]
	public void a_plan_fills_the_same_air_whatever_the_order_of_its_lines()
	{
		WorldTests.blank_world("order.fm");
		// The region is filled solid first, so the plan calls have to clear air out of it rather
		// than place blocks in empty space.
		MyField.fill(0, 10, 0, 31, 15, 31, 5);
		string[] lines = { "<id=\"3\" pos=\"2,1,2\" rot=\"0,0,0\">", "<id=\"3\" pos=\"0,0,0\" rot=\"0,0,0\">" };
		string a = Path.Combine(Application.streamingAssetsPath, "order_a.plan"), b = Path.Combine(Application.streamingAssetsPath, "order_b.plan");
		File.WriteAllLines(a, lines);
		// Both files hold the same two lines, the second one in reverse order.
		File.WriteAllLines(b, lines.Reverse());
		try
		{
			MyField.LoadPlanFile("order_a.plan", new Vector3(5, 10, 5), true, false, 2);
			MyField.LoadPlanFile("order_b.plan", new Vector3(20, 10, 20), true, false, 2);
		}
		finally { File.Delete(a); File.Delete(b); }
		// The 5 × 3 × 5 box at each load origin is compared cell by cell, so any difference caused
		// by line order fails here.
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 3; y++)
				for (int z = 0; z < 5; z++)
					Assert.Equal(MyField.getBlock(20 + x, 10 + y, 20 + z), MyField.getBlock(5 + x, 10 + y, 5 + z));
	}
}
