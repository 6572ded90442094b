/*
 * Drives the home menu through its button handlers and checks which scenes load, what static state
 * is left behind, and which sounds and animations play. Most tests build the menu and run one
 * frame so its start code has run. They then press a handler and read EngineHost.levels, the
 * record of scene loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeMenuTests : EngineTest
{
	[Fact]
	public void home_menu_starts_with_saved_data_and_clears_what_a_match_left()
	{
		PlayerPrefs.SetInt("data_sound", 0);
		// Relaunching makes the saved sound setting be read as at a fresh start, before the menu
		// is built.
		relaunch();
		new GameObject("Multiplayer_persistent");
		new GameObject("Persistent");
		hf_home_controller home = MenuHome.make().GetComponent<hf_home_controller>();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(0, DataController.data_sound);
		// The persistent objects are checked only after a frame, once the menu's start code has
		// run.
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Multiplayer_persistent"));
		Assert.Null(GameObject.Find("Persistent"));
		Assert.False(home.back_button_obj.activeSelf);
	}

	[Theory]
	[InlineData("goto_setting", "menu_setting")]
	[InlineData("goto_cinput", "lordevan_cinput")]
	[InlineData("goto_stats", "ugui_stats")]
	[InlineData("goto_menu_stage_select", "menu_map")]
	[InlineData("goto_menu_adventure", "ugui_adventure")]
	[InlineData("goto_menu_mapedit", "fm_file_menu")]
	[InlineData("goto_menu_dead_survival_mode", "menu_stage_select")]
	[InlineData("goto_buy_stamina", "menu_buy_stamina")]
	public void each_menu_button_loads_its_scene(string handler, string scene)
	{
		MenuHome.make();
		EngineHost.Frame();
		press(handler);
		// The handler must load exactly one scene, so the array holds that scene alone.
		Assert.Equal(new[] { scene }, EngineHost.levels);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void store_and_stats_go_back_to_the_scene_they_came_from()
	{
		Application.LoadLevel("menu_map");
		EngineHost.Frame();
		MenuHome.make();
		EngineHost.Frame();
		press("goto_store");
		MenuHome.make();
		press("back_from_store");
		// Starting from menu_map, the store opens and back returns to menu_map, which gives three
		// loads in order.
		Assert.Equal(new[] { "menu_map", "menu_store", "menu_map" }, EngineHost.levels);
		MenuHome.make();
		press("goto_stats");
		MenuHome.make();
		press("back_from_stats");
		Assert.Equal("menu_map", Application.loadedLevelName);
		// Index 3 is the fourth load: after the three store loads, goto_stats loads ugui_stats,
		// and back_from_stats then returns to menu_map.
		Assert.Equal("ugui_stats", EngineHost.levels[3]);
	}

	[Theory]
	[InlineData("goto_menu_lobby", "menu_lobby")]
	[InlineData("goto_multiplayer_menu", "multiplayer_menu")]
	public void online_menus_ask_for_a_name_until_one_is_saved(string handler, string scene)
	{
		MenuHome.make();
		EngineHost.Frame();
		press(handler);
		// With no PlayerName saved, the press goes to the name scene and keeps the wanted scene in
		// after_player_name_scene.
		Assert.Equal("menu_player_name", Application.loadedLevelName);
		Assert.Equal(scene, FmStatSharp.after_player_name_scene);
		Assert.Empty(EngineHost.exceptions);

		// Once a name is saved, the same press goes straight to the wanted scene.
		PlayerPrefs.SetString("PlayerName", "Zed");
		MenuHome.make();
		EngineHost.Frame();
		press(handler);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void going_to_the_lobby_plays_the_home_out_animations()
	{
		hf_home_controller home = MenuHome.make().GetComponent<hf_home_controller>();
		Animation back = home.root_anim_obj4.animation;
		EngineHost.Frame();
		// MenuHome.press is used here in place of press, so the animations are checked before
		// press's sixty frames advance them.
		MenuHome.press("goto_menu_lobby");
		Assert.True(back.IsPlaying("com_btn_back_C"));
		Assert.True(home.root_anim_obj3.animation.IsPlaying("wipe_in"));
		home.play_home_all_in();
		Assert.True(home.root_anim_obj.animation.IsPlaying("home_all_in"));
	}

	[Fact]
	public void going_home_leaves_the_network_game_first()
	{
		MultiplayerFunctions kit = new GameObject("kit").AddComponent<MultiplayerFunctions>();
		// Starting a server and registering a host puts an entry in the host list, which the home
		// press must clear along with the connection.
		kit.StartServer("", 25000, 4, false);
		kit.RegisterHost("Room", "lobby#OK");
		MenuHome.make();
		EngineHost.Frame();
		press("goto_menu_home");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		kit.FetchHostList();
		Assert.Empty(kit.GetHostData());
		Assert.Equal(new[] { "menu_home" }, EngineHost.levels);
	}

	[Fact]
	public void going_home_waits_while_the_file_browser_is_open_and_a_dedicated_server_goes_to_its_menu()
	{
		MenuHome.make();
		GameObject browser = new GameObject("browser", typeof(UniFileBrowser));
		EngineHost.Frame();
		press("goto_menu_home");
		// While an enabled UniFileBrowser exists, no level loads. Once it is disabled and
		// is_dedicated is set, the press goes to the dedicated server menu and not to menu_home.
		Assert.Empty(EngineHost.levels);
		browser.GetComponent<UniFileBrowser>().enabled = false;
		FmStatSharp.is_dedicated = true;
		press("goto_menu_home");
		Assert.Equal(new[] { "menu_dedicated_server" }, EngineHost.levels);
	}

	[Theory]
	[InlineData(true, "menu_map")]
	[InlineData(false, "menu_player_name")]
	public void retry_goes_back_to_the_map_after_a_local_game_and_to_the_lobby_otherwise(bool local, string scene)
	{
		FmStatSharp.is_local_game = local;
		MenuHome.make();
		EngineHost.Frame();
		press("push_retry_button");
		Assert.Equal(new[] { scene }, EngineHost.levels);
	}

	[Fact]
	public void the_three_links_print_their_addresses_and_open_nothing()
	{
		MenuHome.make();
		EngineHost.Frame();
		press("OpenFapps");
		press("OpenCalnenia");
		press("OpenFacebookPage");
		// Each link only writes an OpenURL line to the log, so three presses give three such lines
		// and no scene load.
		Assert.Equal(3, EngineHost.log.Count(l => l.StartsWith("OpenURL: http")));
		Assert.Empty(EngineHost.levels);
	}

	[Theory]
	[InlineData(0, 0f)]
	[InlineData(1, 1f)]
	public void the_saved_sound_setting_sets_the_volume(int sound, float volume)
	{
		PlayerPrefs.SetInt("data_sound", sound);
		relaunch();
		// The volume starts at 0.5, so either expected value proves the menu set it: sound 0 gives
		// 0 and sound 1 gives 1.
		AudioListener.volume = 0.5f;
		MenuHome.make();
		EngineHost.Frame();
		Assert.Equal(volume, AudioListener.volume);
	}

	[Fact]
	public void menu_sounds_play_their_clips_and_a_missing_clip_plays_nothing()
	{
		GameObject controller = MenuHome.make();
		hf_menu_audio audio = controller.GetComponent<hf_menu_audio>();
		foreach (string handler in new[] { "play_se_alert", "play_se_menu", "play_se_purchase", "play_se_scene_change" })
		{
			controller.SendMessage(handler);
			// Substring(8) drops the play_se_ prefix, so play_se_alert expects se_alert and
			// play_se_scene_change expects se_screen_change.
			Assert.Equal("se_" + handler.Substring(8).Replace("scene_change", "screen_change"), controller.audio.clip.name);
			Assert.True(controller.audio.isPlaying);
		}
		controller.audio.Stop();
		// With se_menu null, play_se_menu must leave the stopped source silent.
		audio.se_menu = null;
		audio.play_se_menu();
		Assert.False(controller.audio.isPlaying);
	}
}
