// The objects of the scenes that the start passes through, as each scene holds them: made by the
// start when the game loads that scene (Scenes.make). Unity's scene files are not written.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// Makes the objects of the scene just loaded; false for a scene that is not written.
	public static bool make(string level)
	{
		// The names are the scene names the game loads; for "in_game" the map is whatever
		// FmStatManager.current_fm_file_path holds at load time, so it must be set before the load
		// (LordevanGameMode sets it, for example).
		switch (level)
		{
			case "menu_home": MenuHome.make(); return true;
			case "multiplayer_menu": MultiplayerMenuScene.make(); return true;
			case "loading": new GameObject("LoadingController", typeof(hf_loading_controller)); return true;
			case "in_game": LevelScene.make(FmStatManager.current_fm_file_path); return true;
			// The results scene gets both the result controller and a multiplayer menu made with
			// result set, and that menu does not make the networking kit's object.
			case "menu_result": ResultScene.make(); MultiplayerMenuScene.make(result: true); return true;
		}
		// Any other name makes nothing here; the caller prints a note and the objects already in
		// the scene stay as they are.
		return false;
	}

	/// <summary>
	/// Each call makes a new object at the scene's root, even for a name already used; only the
	/// returned component points at it.
	/// </summary>
	internal static T ui<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// The parent is set before the component is added, so a prefab row carries its texts as
	/// children and they go wherever the row is copied.
	/// </summary>
	internal static T child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}
}

// multiplayer_menu, the lobby or the results: the networking kit's object (kept across scenes, so
// made once) and the "MenuController" with the menu and the UI its fields point at.
public static class MultiplayerMenuScene
{
	/// <summary>
	/// With both flags false this is the plain multiplayer menu; lobby adds the vote and player
	/// objects, and result skips the networking object.
	/// </summary>
	public static MultiplayerMenu2 make(bool lobby = false, bool result = false)
	{
		// The networking object is made only while MultiplayerFunctions.SP does not test true, so
		// loading the menu again does not make a second one.
		if (!result && !MultiplayerFunctions.SP) new GameObject("Multiplayer_persistent", typeof(lordevan_dont_destroy_on_load)).AddComponent<MultiplayerFunctions>();
		GameObject go = new GameObject("MenuController", typeof(NetworkView));
		// Kept inactive while its fields are filled: Unity runs Awake and OnEnable of components
		// on an inactive object only when it is activated, so the menu starts with its UI
		// references set.
		go.SetActive(false);
		MultiplayerMenu2 m = go.AddComponent<MultiplayerMenu2>();
		m.is_lobby = lobby;
		m.is_result = result;
		m.hide_old_gui = true;
		m.title_input = Scenes.ui<InputField>("title");
		m.host_port_input = Scenes.ui<InputField>("port");
		m.password_input = Scenes.ui<InputField>("password");
		m.join_password_input = Scenes.ui<InputField>("join_password");
		m.toggle_map_rotation_text = Scenes.ui<Text>("rotation");
		m.toggle_online_server_filter_text = Scenes.ui<Text>("filter");
		m.toggle_password_text = Scenes.ui<Text>("use_password");
		m.input_password_obj = new GameObject("password_box");
		m.max_players_text = Scenes.ui<Text>("max_players");
		m.game_mode_text = Scenes.ui<Text>("mode");
		m.map_name_text = Scenes.ui<Text>("map_name");
		m.custom_map_text = Scenes.ui<Text>("custom_map");
		m.total_servers_text = Scenes.ui<Text>("total");
		m.contents_map = new GameObject("contents", typeof(contents_adv_map));
		m.entry_no_servers_prefab = EngineHost.Prefab("no_servers");
		GameObject row = EngineHost.Prefab("server_row");
		entry_multiplay_server e = row.AddComponent<entry_multiplay_server>();
		// Each name must be a public instance field of entry_multiplay_server: otherwise GetField
		// returns null and SetValue throws. Each field gets a child Text with the same name.
		foreach (string f in new[] { "title_obj", "map_text", "players_text", "dedicated_text", "ping_text" })
			typeof(entry_multiplay_server).GetField(f).SetValue(e, Scenes.child<Text>(row, f));
		e.bg_image = row.AddComponent<Image>();
		e.highlight_obj = Scenes.child<Transform>(row, "highlight").gameObject;
		m.entry_map_prefab = row;
		m.ugui_connecting_panel = new GameObject("connecting");
		m.connecting_mes_text = Scenes.ui<Text>("connecting_text");
		m.ugui_error_panel = new GameObject("error_panel");
		m.ugui_password_panel = new GameObject("password_panel");
		// The password panel starts hidden; the other panels are left active.
		m.ugui_password_panel.SetActive(false);
		GameObject dialog = new GameObject("dialog");
		dialog.AddComponent<lordevan_dialog_error>().text_mes = Scenes.ui<Text>("dialog_text");
		m.dialog_error_obj = dialog;
		// This text is made for the lobby and the results but is not assigned to any field.
		if (lobby || result) Scenes.ui<Text>("text_next_time");
		if (lobby)
		{
			// "0" + i gives the names label_name_00 to label_name_07 and chara00 to chara07, eight
			// of each.
			for (int i = 0; i < 8; i++) { Scenes.ui<UILabel>("label_name_0" + i); new GameObject("chara0" + i, typeof(CharaMeshManager)); }
			m.vote_a_btn = new GameObject("vote_a");
			m.vote_b_btn = new GameObject("vote_b");
			m.vote_a_num_label = new GameObject("vote_a_num", typeof(UILabel));
			m.vote_b_num_label = new GameObject("vote_b_num", typeof(UILabel));
			m.vote_cursor_obj = new GameObject("vote_cursor");
		}
		go.SetActive(true);
		return m;
	}
}

// menu_result: the result controller and the objects and row prefabs its fields point at.
public static class ResultScene
{
	/// <summary>
	/// The controller is filled while inactive, as with the menu, and activated last so its start
	/// sees every field.
	/// </summary>
	public static hf_result_controller make()
	{
		GameObject go = new GameObject("ResultController");
		go.SetActive(false);
		hf_result_controller r = go.AddComponent<hf_result_controller>();
		r.label_mission_obj = new GameObject("mission", typeof(Text));
		r.got_gems_label = new GameObject("got_gems", typeof(Text));
		r.total_gems_label = new GameObject("total_gems", typeof(Text));
		r.score_line_prefab = EngineHost.Prefab("score_line");
		r.retry_button_obj = new GameObject("retry");
		r.next_game_label = new GameObject("next_game");
		r.next_count_label = new GameObject("next_count");
		r.contents_overview = new GameObject("overview");
		r.contents_weapons = new GameObject("weapons");
		r.contents_achivements = new GameObject("achievements");
		r.entry_overview_prefab = overview_prefab();
		r.entry_weapon_prefab = weapon_prefab();
		r.entry_achivement_prefab = achievement_prefab();
		go.SetActive(true);
		return r;
	}

	/// <summary>
	/// The highlight starts hidden on the row prefab, so every copied row starts unhighlighted.
	/// </summary>
	static GameObject overview_prefab()
	{
		GameObject row = EngineHost.Prefab("overview_row");
		entry_result_overview e = row.AddComponent<entry_result_overview>();
		e.bg_obj = row.AddComponent<Image>();
		e.place_obj = Scenes.child<Text>(row, "place"); e.name_obj = Scenes.child<Text>(row, "name");
		e.kills_obj = Scenes.child<Text>(row, "kills"); e.death_obj = Scenes.child<Text>(row, "deaths"); e.score_obj = Scenes.child<Text>(row, "score");
		e.bg_highlight_obj = Scenes.child<Transform>(row, "highlight").gameObject;
		e.bg_highlight_obj.SetActive(false);
		return row;
	}

	public static GameObject weapon_prefab()
	{
		GameObject row = EngineHost.Prefab("weapon_row");
		entry_weapons w = row.AddComponent<entry_weapons>();
		w.icon_obj = Scenes.child<Image>(row, "icon"); w.name_obj = Scenes.child<Text>(row, "name"); w.kills_obj = Scenes.child<Text>(row, "kills");
		return row;
	}

	public static GameObject achievement_prefab()
	{
		GameObject row = EngineHost.Prefab("achievement_row");
		entry_achievement a = row.AddComponent<entry_achievement>();
		a.bg_obj = row.AddComponent<Image>();
		// Color.green is the achievement color that this prefab sets on its entry.
		a.achieve_color = Color.green;
		a.title_obj = Scenes.child<Text>(row, "title"); a.description_obj = Scenes.child<Text>(row, "description");
		a.reward_obj = Scenes.child<Text>(row, "reward"); a.proggress_obj = Scenes.child<Text>(row, "progress");
		a.proggress_bar = Scenes.child<Image>(row, "bar");
		return row;
	}
}
