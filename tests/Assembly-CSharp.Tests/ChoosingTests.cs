/*
 * Drives the menu screens that pick what to play (the mission map, stage cards, the adventure map
 * list and the map editor's file list) and checks the text they show, the files they create or
 * delete, and the levels and FmStatManager or FmStatSharp statics they leave behind. The builders
 * mission_map, adventure_scene and editor_scene add each screen's component to an inactive
 * GameObject, fill every reference, then activate it and run frames. The tests then call public
 * methods or SendMessage the handler names and advance frames so any delayed level load is
 * recorded in EngineHost.levels. adventure_scene and editor_scene are internal static, so other
 * test classes can call them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChoosingTests : EngineTest
{
	/// <summary>
	/// Goes through the non-generic GetComponentsInChildren(Type) and casts the result. The order
	/// is whatever that call returns, and some tests index into it directly (icons[1], entries[0]).
	/// </summary>
	internal static T[] kids<T>(GameObject parent) where T : Component { return parent.GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

	static string text(GameObject go) { return go.GetComponent<Text>().text; }

	// menu_map: location points, the mission icon prefab, the pop-up, the status bar and the menu controller.
	static lordevan_menu_map mission_map()
	{
		// This controller is created before the map is activated, and the helper keeps no
		// reference to it.
		new GameObject("MenuController", typeof(hf_menu_controller));
		// Eight points with ids 1 to 8, tagged enemy_spawn, each at (id*10, id*5, 7). For example,
		// location 2 is at (20, 10, 7), and the first test expects the rank-2 icon's x to be that
		// 20 while its y and z differ.
		for (int id = 1; id <= 8; id++)
		{
			GameObject point = new GameObject("location" + id);
			point.tag = "enemy_spawn";
			point.AddComponent<lordevan_location_point>().location_id = id;
			point.transform.localPosition = new Vector3(id * 10, id * 5, 7);
		}
		// The icon is a prefab carrying lordevan_mission_point with rank and mode labels. The
		// tests later find its copies as children of map_all_obj.
		GameObject icon = EngineHost.Prefab("mission_icon");
		lordevan_mission_point mp = icon.AddComponent<lordevan_mission_point>();
		mp.label_rank_obj = child<UILabel>(icon, "rank").gameObject;
		mp.label_mode_obj = child<UILabel>(icon, "mode").gameObject;
		GameObject pop = new GameObject("mission_pop");
		// The pop-up starts inactive. The first test expects mission_selected to activate it and
		// cancel_mission to deactivate it.
		pop.SetActive(false);
		lordevan_mission_pop mission_pop = pop.AddComponent<lordevan_mission_pop>();
		mission_pop.label_title_obj = child<UILabel>(pop, "title").gameObject;
		mission_pop.label_description_obj = child<UILabel>(pop, "description").gameObject;
		mission_pop.sprite_stage_image = child<Image>(pop, "image");
		GameObject go = new GameObject("MapController");
		// The map stays inactive until every reference below is set.
		go.SetActive(false);
		lordevan_menu_map map = go.AddComponent<lordevan_menu_map>();
		map.prefab_mission_icon = icon;
		map.mission_pop_obj = pop;
		map.map_all_obj = new GameObject("map_all");
		// These three labels are uGUI Text rather than UILabel, because the tests read them
		// through text().
		map.label_player_rank_obj = new GameObject("rank", typeof(Text));
		map.label_player_name_obj = new GameObject("name", typeof(Text));
		map.label_zombie_kills_obj = new GameObject("kills", typeof(Text));
		go.SetActive(true);
		// One frame runs before the map is handed back, so the labels and icons are already filled
		// when the test reads them.
		EngineHost.Frame();
		return map;
	}

	[Fact]
	public void the_mission_map_shows_the_missions_of_the_rank_and_starts_the_chosen_one()
	{
		// Two cleared missions and 321 stored kills. The expected result is rank "3" (one above
		// the two cleared), icons for ranks 1 to 3 and a kills label of "321".
		LordevanDataManager.save_mission_cleared("1");
		LordevanDataManager.save_mission_cleared("2");
		ZDatabase.instance.WriteEnc("data_total_zombies", 321);
		lordevan_menu_map map = mission_map();
		Assert.Equal(new[] { "3", "321", "Player" }, new[] { text(map.label_player_rank_obj), text(map.label_zombie_kills_obj), text(map.label_player_name_obj) });
		lordevan_mission_point[] icons = kids<lordevan_mission_point>(map.map_all_obj);
		Assert.Equal(new[] { 1, 2, 3 }, icons.Select(i => i.mission_rank));
		Assert.Equal(new Vector3(20, 45, 0), icons[1].transform.localPosition);
		Assert.Equal("ZOMBIE HUNT", icons[1].label_mode_obj.GetComponent<UILabel>().text);

		// icons[1] is the rank-2 mission, so the pop-up title and description below are those of
		// rank 2.
		icons[1].SendMessage("mission_selected");
		lordevan_mission_pop pop = map.mission_pop_obj.GetComponent<lordevan_mission_pop>();
		Assert.True(map.mission_pop_obj.activeSelf);
		Assert.Equal("Rank 2 / ZOMBIE HUNT", pop.label_title_obj.GetComponent<UILabel>().text);
		Assert.Equal("Mode : ZOMBIE HUNT\nTime : -\nZombies : 30", pop.label_description_obj.GetComponent<UILabel>().text);
		pop.SendMessage("cancel_mission");
		Assert.False(map.mission_pop_obj.activeSelf);

		// The rank-3 mission is a DEFENSE round. Its description has a "Time : 4:00" line and no
		// Zombies line, and 4:00 matches the 240 seconds later expected in MULTI_ROUND_TIME.
		icons[2].SendMessage("mission_selected");
		Assert.Equal("Mode : DEFENSE\nTime : 4:00", pop.label_description_obj.GetComponent<UILabel>().text);
		pop.SendMessage("goto_stage");
		// Thirty frames are run so that a level load started after goto_stage has time to be
		// recorded.
		EngineHost.Frames(30);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.Equal("stage_base.fm", FmStatManager.current_fm_file_path);
		Assert.True(FmStatSharp.is_local_game && !FmStatSharp.is_custom_map && !FmStatSharp.is_edit_mode);
		Assert.Equal("3", FmStatSharp.current_game_stage.name);
		Assert.True(GameParams.ROUND_TIME_MODE);
		Assert.Equal(240f, GameParams.MULTI_ROUND_TIME);
	}

	[Fact]
	public void a_mission_reaches_the_level_through_loading_and_spends_a_stamina_and_none_left_sends_to_buy_more()
	{
		// One stamina is stored and then reloaded by load_all_data, so the first mission can start
		// and the second one cannot.
		ZDatabase.instance.WriteEnc("data_stamina", 1);
		DataController.load_all_data();
		play_scenes();
		lordevan_menu_map map = mission_map();
		map.open_mission_pop(1);
		map.mission_pop_obj.SendMessage("goto_stage");
		EngineHost.Frames(30);
		Assert.Equal(new[] { "loading", "in_game" }, EngineHost.levels);
		Assert.Contains("OnNetworkLoadedLevel yobareta", EngineHost.log);
		lordevan_mine_controller.SP.end_round();
		EngineHost.Frames(2);
		// road_int is given a default of 10, so a missing key could not pass as the expected 0.
		Assert.Equal(0, DataController.road_int("data_stamina", 10));

		map = mission_map();
		map.open_mission_pop(1);
		map.mission_pop_obj.SendMessage("goto_stage");
		EngineHost.Frames(30);
		// levels accumulates over both attempts. menu_result follows end_round, as in the
		// adventure test below, and the second attempt adds menu_buy_stamina without another
		// loading.
		Assert.Equal(new[] { "loading", "in_game", "menu_result", "menu_buy_stamina" }, EngineHost.levels);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void the_last_mission_is_on_the_map_once_the_rank_reaches_it()
	{
		// With the first seven stages cleared, the map is expected to list ranks 4 to 8, which is
		// five icons, ending at the eighth location point.
		foreach (string stage in GameParams.GAME_STAGES.Take(7)) LordevanDataManager.save_mission_cleared(stage);
		lordevan_menu_map map = mission_map();
		Assert.Equal(new[] { 4, 5, 6, 7, 8 }, kids<lordevan_mission_point>(map.map_all_obj).Select(i => i.mission_rank));
	}

	[Fact]
	public void a_stage_card_shows_its_stage_and_starts_it_only_when_centred()
	{
		new GameObject("MenuController", typeof(hf_menu_controller));
		GameObject card = new GameObject("card");
		game_stage stage = card.AddComponent<game_stage>();
		stage.name_obj = child<UILabel>(card, "name").gameObject;
		stage.sprite_image_obj = child<Image>(card, "image");
		stage.set_stage_info("2");
		Assert.Equal("OLD TOWN", stage.name_obj.GetComponent<UILabel>().text);
		Assert.Equal("2", stage.sprite_image_obj.sprite.name);
		// At x 1.5 goto_stage loads nothing, while at x 0.2 it loads the stage. This is the only
		// check on how near the centre the card must be.
		card.transform.position = new Vector3(1.5f, 0, 0);
		card.SendMessage("goto_stage");
		EngineHost.Frames(30);
		Assert.Empty(EngineHost.levels);
		card.transform.position = new Vector3(0.2f, 0, 0);
		card.SendMessage("goto_stage");
		EngineHost.Frames(30);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.Equal("stage_town.fm", FmStatManager.current_fm_file_path);
	}

	static GameObject entry_prefab<T>(string name) where T : MonoBehaviour
	{
		// Returns the prefab GameObject with T already added, not the T component.
		GameObject prefab = EngineHost.Prefab(name);
		prefab.AddComponent<T>();
		return prefab;
	}

	static GameObject error_dialog()
	{
		GameObject dialog = new GameObject("dialog_error");
		// error() reads this child Text, so the tests check the message itself and not just
		// whether the dialog is active.
		dialog.AddComponent<lordevan_dialog_error>().text_mes = child<Text>(dialog, "mes");
		dialog.SetActive(false);
		return dialog;
	}

	// ugui_adventure: the "_controller" with its list, prefabs and dialogs.
	internal static ugui_adventure_ui adventure_scene()
	{
		// The entry prefab's labels, image and highlight are its own children, so every copy the
		// list makes carries its own set.
		GameObject entry = entry_prefab<entry_adv_map>("entry_map");
		entry_adv_map e = entry.GetComponent<entry_adv_map>();
		e.title_obj = child<Text>(entry, "title");
		e.updated_time_text = child<Text>(entry, "updated");
		e.screen_image = child<RawImage>(entry, "screen");
		e.highlight_obj = child<Transform>(entry, "highlight").gameObject;
		GameObject go = new GameObject("_controller");
		// The controller stays inactive until all prefabs, dialogs and the tab toggle are
		// assigned.
		go.SetActive(false);
		ugui_adventure_ui ui = go.AddComponent<ugui_adventure_ui>();
		ui.contents_map = new GameObject("contents", typeof(contents_adv_map));
		ui.entry_map_prefab = entry;
		ui.entry_no_map_prefab = EngineHost.Prefab("entry_no_map");
		ui.input_field_new_map = new GameObject("new_name").AddComponent<InputField>();
		ui.dialog_delete_obj = new GameObject("dialog_delete");
		ui.dialog_delete_obj.SetActive(false);
		ui.dialog_error_obj = error_dialog();
		ui.tab_toggle_new = new GameObject("tab_new").AddComponent<Toggle>();
		go.SetActive(true);
		// Two frames are run before returning, and the tests read the built list right after.
		EngineHost.Frames(2);
		return ui;
	}

	void adventure_map(string name, bool header)
	{
		// A map is a folder under data_dir. With header set, it also gets name/name.fhd holding a
		// single byte. The listing test expects a folder without that file ("nothing_here") to be
		// left out.
		Directory.CreateDirectory(Path.Combine(data_dir, name));
		if (header) File.WriteAllBytes(Path.Combine(data_dir, name, name + ".fhd"), new byte[] { 1 });
	}

	static string error(GameObject dialog) { return dialog.GetComponent<lordevan_dialog_error>().text_mes.text; }

	[Fact]
	public void adventure_maps_are_listed_chosen_played_and_deleted()
	{
		adventure_map("forest", true);
		adventure_map("cave", true);
		adventure_map("nothing_here", false);
		ugui_adventure_ui ui = adventure_scene();
		entry_adv_map[] entries = kids<entry_adv_map>(ui.contents_map);
		// The titles are sorted so that this check does not depend on the listing order.
		Assert.Equal(new[] { "cave", "forest" }, entries.Select(e => e.title_obj.text).OrderBy(t => t));
		// The date is today's because the folders were written during this test.
		Assert.StartsWith("UPDATED : " + System.DateTime.Now.ToString("yyyy/MM/dd"), entries[0].updated_time_text.text);
		entry_adv_map forest = entries.First(e => e.dir_name == "forest");
		// Cave is selected directly and forest through SendMessage. Only forest is expected to
		// stay highlighted, so each selection clears the highlight of the previous one.
		entries.First(e => e.dir_name == "cave").button_select();
		forest.SendMessage("button_select");
		Assert.Equal(new[] { true, false }, new[] { forest.highlight_obj.activeSelf, entries.First(e => e != forest).highlight_obj.activeSelf });

		ui.push_delete_button();
		Assert.True(ui.dialog_delete_obj.activeSelf);
		ui.delete_map();
		EngineHost.Frame();
		Assert.False(Directory.Exists(Path.Combine(data_dir, "forest")));
		// A destroyed entry compares as false here, so the forest entry is gone after the frame.
		Assert.False(forest);
		ui.play_current_map();
		// Deleting the selected map also clears the selection, so play_current_map now reports an
		// error.
		Assert.Equal("No map selected.", error(ui.dialog_error_obj));

		// Single() also confirms that only cave is left in the list.
		kids<entry_adv_map>(ui.contents_map).Single().button_select();
		ui.play_current_map();
		EngineHost.Frame();
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.Equal("cave.fhd", FmStatManager.current_fm_file_path);
		Assert.Equal("test", FmStatSharp.current_stage_name);
	}

	[Fact]
	public void an_adventure_map_played_from_a_fresh_launch_is_a_local_round_that_spends_no_stamina()
	{
		ZDatabase.instance.WriteEnc("data_stamina", 4);
		DataController.load_all_data();
		play_scenes();
		ugui_adventure_ui ui = adventure_scene();
		ui.input_field_new_map.text = "gamma";
		ui.create_new_map_and_play();
		EngineHost.Frames(30);
		lordevan_mine_controller.SP.end_round();
		EngineHost.Frames(10);
		Assert.Equal(new[] { "loading", "in_game", "menu_result" }, EngineHost.levels);
		Assert.True(FmStatSharp.is_local_game);
		// Stamina stays at 4 after a full round. The mission test above shows a mission round
		// taking one stamina away.
		Assert.Equal(4, DataController.road_int("data_stamina", 0));
		Assert.Empty(EngineHost.exceptions);
	}

	[Theory]
	[InlineData("", "Map name cannot be empty.")]
	[InlineData("my map", "Invalid map name.")]
	[InlineData("cave", "A map of this name already exists.")]
	[InlineData("new_cave2", null)]
	public void a_new_adventure_map_needs_a_free_plain_name(string name, string message)
	{
		adventure_map("cave", true);
		ugui_adventure_ui ui = adventure_scene();
		ui.input_field_new_map.text = name;
		ui.create_new_map_and_play();
		EngineHost.Frame();
		if (message != null)
		{
			Assert.Equal(message, error(ui.dialog_error_obj));
			// Whenever there is an error, no level is loaded.
			Assert.Empty(EngineHost.levels);
		}
		else
		{
			Assert.False(ui.dialog_error_obj.activeSelf);
			Assert.Equal("new_cave2.fhd", FmStatManager.current_fm_file_path);
			Assert.Equal(new[] { "loading" }, EngineHost.levels);
		}
	}

	[Fact]
	public void with_no_adventure_map_the_new_tab_opens()
	{
		ugui_adventure_ui ui = adventure_scene();
		Assert.True(ui.tab_toggle_new.isOn);
		// With no map folders, contents ends up with exactly one child, and the new-map tab is
		// switched on.
		Assert.Single(ui.contents_map.transform.Cast<Transform>());
	}

	// fm_file_menu: the "MenuController" with map_edit and its controls.
	internal static map_edit editor_scene()
	{
		// This is the same entry wiring as adventure_scene, plus a created-time label.
		GameObject entry = entry_prefab<entry_mapedit>("entry_map");
		entry_mapedit e = entry.GetComponent<entry_mapedit>();
		e.title_obj = child<Text>(entry, "title");
		e.created_time_text = child<Text>(entry, "created");
		e.updated_time_text = child<Text>(entry, "updated");
		e.screen_image = child<RawImage>(entry, "screen");
		e.highlight_obj = child<Transform>(entry, "highlight").gameObject;
		GameObject go = new GameObject("MenuController");
		go.SetActive(false);
		map_edit m = go.AddComponent<map_edit>();
		m.contents_map = new GameObject("contents", typeof(contents_adv_map));
		m.entry_map_prefab = entry;
		m.entry_no_map_prefab = EngineHost.Prefab("entry_no_map");
		m.input_field_new_map = new GameObject("new_name").AddComponent<InputField>();
		// Unlike adventure_scene, the delete dialog is not deactivated here. The editor test
		// expects it to be active after push_delete_button and inactive after delete_map.
		m.dialog_delete_obj = new GameObject("dialog_delete");
		m.dialog_error_obj = error_dialog();
		m.tab_toggle_new = new GameObject("tab_new").AddComponent<Toggle>();
		// These fields hold the width and height controls and the base-map chooser that the
		// new-map test drives.
		m.fld_width_text = new GameObject("w").AddComponent<Text>();
		m.fld_height_text = new GameObject("h").AddComponent<Text>();
		m.base_map_select = new GameObject("base_select");
		m.base_map_toggle_text = new GameObject("base_toggle").AddComponent<Text>();
		m.base_map_name_text = new GameObject("base_name").AddComponent<Text>();
		go.SetActive(true);
		EngineHost.Frames(2);
		return m;
	}

	[Fact]
	public void the_map_editor_lists_the_players_maps_and_plays_edits_or_deletes_the_chosen_one()
	{
		// Only bridge and castle are expected in the list, so base_town.fm and the .txt file are
		// left out.
		foreach (string f in new[] { "castle.fm", "bridge.fm", "base_town.fm", "notes.txt" }) File.WriteAllText(Path.Combine(data_dir, f), "x");
		map_edit m = editor_scene();
		entry_mapedit[] entries = kids<entry_mapedit>(m.contents_map);
		Assert.Equal(new[] { "bridge", "castle" }, entries.Select(e => e.title_obj.text).OrderBy(t => t));
		entry_mapedit castle = entries.First(e => e.header_file_name == "castle.fm");
		castle.button_select();
		// Play marks a custom map outside edit mode, and edit then turns edit mode on. After one
		// frame, levels holds a single loading for castle.fm.
		m.play_current_map();
		Assert.True(FmStatSharp.is_custom_map && !FmStatSharp.is_edit_mode);
		m.edit_current_map();
		EngineHost.Frame();
		Assert.True(FmStatSharp.is_edit_mode);
		Assert.Equal("castle.fm", FmStatManager.current_fm_file_path);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);

		// A second scene is built so that bridge can be selected and deleted from a fresh list.
		m = editor_scene();
		kids<entry_mapedit>(m.contents_map).First(e => e.header_file_name == "bridge.fm").button_select();
		m.push_delete_button();
		Assert.True(m.dialog_delete_obj.activeSelf);
		m.delete_map();
		Assert.False(File.Exists(Path.Combine(data_dir, "bridge.fm")));
		Assert.False(m.dialog_delete_obj.activeSelf);
		m.edit_current_map();
		// With the deleted map no longer selected, edit_current_map reports "No map selected.".
		Assert.Equal("No map selected.", error(m.dialog_error_obj));
	}

	[Fact]
	public void a_new_editor_map_takes_its_size_base_map_and_a_free_name()
	{
		File.WriteAllText(Path.Combine(data_dir, "castle.fm"), "x");
		map_edit m = editor_scene();
		// The chunk sizes start at width 3 and height 2.
		Assert.Equal(new[] { 3, 2 }, new[] { FmStatManager.map_edit_chunk_wsize, FmStatManager.map_edit_chunk_vsize });
		m.fld_width_up(); m.fld_width_up();
		m.fld_height_down(); m.fld_height_down();
		// 3 + 2 would give 5, but 4 is expected, and 2 − 2 would give 0, but 1 is expected. The
		// controls therefore stop at these bounds.
		Assert.Equal(new[] { 4, 1 }, new[] { FmStatManager.map_edit_chunk_wsize, FmStatManager.map_edit_chunk_vsize });
		Assert.Equal("", FmStatSharp.edit_base_map_path);
		// Toggling picks base_flat.fm. Previous then shows TOWN, and next returns to base_flat.fm,
		// so the two buttons step through one list of base maps.
		m.toggle_base_map();
		Assert.Equal("base_flat.fm", FmStatSharp.edit_base_map_path);
		m.base_map_previous();
		Assert.Equal("TOWN", m.base_map_name_text.text);
		m.base_map_next();
		Assert.Equal("base_flat.fm", FmStatSharp.edit_base_map_path);
		Assert.True(m.base_map_select.activeSelf);
		// Only the last message, for the existing castle, is checked. That none of the four names
		// loaded a level is confirmed after the frame.
		foreach (string bad in new[] { "", "a-b", "base_island", "castle" })
		{
			m.input_field_new_map.text = bad;
			m.create_new_map_and_play();
		}
		Assert.Equal("A map of this name already exists.", error(m.dialog_error_obj));
		EngineHost.Frame();
		Assert.Empty(EngineHost.levels);
		// A free plain name creates fort.fm and loads it in edit mode.
		m.input_field_new_map.text = "fort";
		m.create_new_map_and_play();
		EngineHost.Frame();
		Assert.Equal("fort.fm", FmStatManager.current_fm_file_path);
		Assert.True(FmStatSharp.is_edit_mode);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
	}

	[Fact]
	public void a_focused_entry_lights_up_and_becomes_the_current_map()
	{
		// The bar is found only through the scene, because select_menu_focus is given no reference
		// to it.
		UIScrollBar bar = new GameObject("Scroll Bar").AddComponent<UIScrollBar>();
		GameObject entry = new GameObject("entry", typeof(UISlicedSprite));
		entry.SetActive(false);
		select_menu_focus focus = entry.AddComponent<select_menu_focus>();
		focus.file_name = "lake";
		focus.item_index = 3;
		entry.SetActive(true);
		// At scroll 0.6, the entry with item_index 3 is blue. At 0.25 it turns green and sets
		// lake.fhd as the current map.
		bar.scrollValue = 0.6f;
		EngineHost.Frame();
		Assert.Equal(Color.blue, entry.GetComponent<UISlicedSprite>().color);
		bar.scrollValue = 0.25f;
		EngineHost.Frame();
		Assert.Equal(Color.green, entry.GetComponent<UISlicedSprite>().color);
		Assert.Equal("lake.fhd", FmStatManager.current_fm_file_path);
	}
}
