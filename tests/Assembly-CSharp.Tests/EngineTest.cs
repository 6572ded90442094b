/*
 * Gives every test class a shared base: a unique temporary data folder, an engine host reset into
 * it, and the game's static fields put back to their launch values before each test. Test
 * parallelization is off for the whole assembly, since every test shares these statics and the one
 * engine host. Tests can build scenes on level loads, reload saved prefs through relaunch, and
 * press menu handlers with a fixed run of frames after each press.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clear world, a fresh data folder and the game's statics as at launch.
public abstract class EngineTest : IDisposable
{
	/// <summary>
	/// A new GUID for each instance keeps each test's saved files apart from every other test's.
	/// </summary>
	protected readonly string data_dir = Path.Combine(Path.GetTempPath(), "engine-tests", Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Directory.CreateDirectory(data_dir);
		EngineHost.Reset(data_dir);
		Network.peerType = NetworkPeerType.Disconnected;
		FmStatSharp.is_dedicated = false;
		FmStatSharp.is_local_game = false;
		FmStatSharp.pre_scene_name = string.Empty;
		FmStatSharp.after_player_name_scene = string.Empty;
		UniFileBrowser.use = null;
		MultiplayerFunctions.SP = null;
		Application.targetFrameRate = -1;
		cInput.showing_menu = false;
		cInput.cSkin = null;
		GoogleIAB.test_pays = false;
		FmStatSharp.is_edit_mode = false;
		FmStatSharp.is_custom_map = false;
		FmStatSharp.is_custom_multi = false;
		FmStatSharp.current_game_stage = null;
		FmStatSharp.stage_background_index = 0;
		FmStatSharp.zombie_preset = 0;
		FmStatSharp.edit_base_map_path = string.Empty;
		FmStatManager.current_fm_file_path = string.Empty;
		GameParams.ROUND_TIME_MODE = false;
		GameParams.MULTI_ROUND_TIME = 300f;
		lordevan_mine_controller.is_admin = false;
		DataController.load_all_data();
		lordevan_mine_controller.clear_static_vals();
		FmStatSharp.is_mission_success = false;
		FmStatSharp.is_force_disconnect = false;
		FmStatSharp.game_play_time = 0;
		FmStatSharp.is_batch_mode = false;
		FmStatManager.map_edit_chunk_wsize = 3;
		FmStatManager.map_edit_chunk_vsize = 2;
		MultiplayerMenu2.is_rotate_map = true;
		MultiplayerMenu2.playerList = new System.Collections.Generic.List<FPSPlayerNodeFm>();
		MultiplayerMenu2.currentHostData = null;
		GoogleIAB.purchase_answered = null;
	}

	// The scenes that the game loads are made as the start makes them, until the test ends.
	protected static void play_scenes() { EngineHost.level_loaded += make_scene; }

	static void make_scene(string level) { Scenes.make(level); }

	/// <summary>
	/// Unhooks make_scene so scenes hooked by play_scenes are not built during the next test;
	/// removing a handler that was never added does nothing.
	/// </summary>
	public void Dispose() { EngineHost.level_loaded -= make_scene; }

	// Saves the prefs and starts again, as a new launch reads them.
	protected void relaunch()
	{
		// Prefs are saved before the reset so the new host reads back what the test set.
		PlayerPrefs.Save();
		EngineHost.Reset(data_dir);
	}

	protected static T child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	protected static void press(string handler)
	{
		MenuHome.press(handler);
		EngineHost.Frames(60);
	}
}
