/*
 * Builds level scenes from map files and checks a match from start to end. The tests cover
 * spawning and the drawn world, saving an edited map, the round timer and results, the health
 * widget and score board, respawning, tickets, the kill feed, pickups, the start kit, HUD effects
 * and map streaming to a joining client. message_probe logs each message the player receives as
 * text, so tests can assert which calls arrived and with what values. The pickup and game_ui
 * helpers build inactive objects, fill their fields, then activate them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A thing of the scene that records the messages it is sent (the player's receivers).
public class message_probe : MonoBehaviour
{
	/// <summary>
	/// Each entry is the message name followed by its argument as ToString gives it. For example,
	/// respawn at position 1,2,3 gives "respawn (1.0, 2.0, 3.0)".
	/// </summary>
	public System.Collections.Generic.List<string> got = new System.Collections.Generic.List<string>();
	public void respawn(Vector3 pos) { got.Add("respawn " + pos); }
	public void start_from_respawn() { got.Add("start_from_respawn"); }
	public void Cure(int amount) { got.Add("Cure " + amount); }
	public void play_item_sound() { got.Add("play_item_sound"); }
	public void get_weapon_magazine() { got.Add("get_weapon_magazine"); }
	public void Damage(float amount) { got.Add("Damage " + amount); }
}

public class LevelTests : EngineTest
{
	static UILabel label(GameObject go) { return go.GetComponent<UILabel>(); }

	[Fact]
	public void a_mission_chosen_in_the_menu_starts_with_the_world_drawn_and_the_player_at_the_start()
	{
		LordevanGameMode.SetGemeMode(1, GameParams.GetGameStage("3"));
		GameParams.ROUND_TIME_MODE = true;
		lordevan_mine_controller mc = LevelScene.make(FmStatManager.current_fm_file_path);
		EngineHost.Frame();
		Assert.Equal(mc.init_start_pos, lordevan_mine_controller.player_obj.transform.position);
		Assert.Contains(MyField.flds[0, 0].chunks, c => c != null && c.block_obj);
		// With ROUND_TIME_MODE on, stage 3's round starts at 240 seconds.
		Assert.Equal(240f, lordevan_mine_controller.round_time);
		FPSPlayerNodeFm me = lordevan_mine_controller.playerList.Single();
		Assert.Equal("Player", me.playerName);
		Assert.Equal("Player", label(mc.player_health_obj.GetComponent<hf_player_health>().player_name).text);
		Assert.Equal(5, lordevan_mine_controller.player_class_obj.weapon_slots[0]);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void an_edited_map_is_saved_and_starts_again_at_its_saved_spawn()
	{
		LordevanGameMode.SetGemeMode(2, GameParams.GetGameStage("test"), "fort.fm");
		LevelScene.make("fort.fm");
		EngineHost.Frame();
		// In this mode weapon slot 0 holds 100, where the mission in the test above holds 5.
		Assert.Equal(100, lordevan_mine_controller.player_class_obj.weapon_slots[0]);
		MyField.setBlock(10, 10, 10, 4);
		lordevan_mine_controller.player_obj.transform.position = new Vector3(7, 5, 9);
		MyField.save_file_to_storage();
		// Resetting the host into the same data_dir keeps the saved file, so the second make must
		// read the block and the saved spawn back from storage.
		EngineHost.Reset(data_dir);
		LevelScene.make("fort.fm");
		EngineHost.Frame();
		Assert.Equal(new Vector3(7, 5, 9), lordevan_mine_controller.player_obj.transform.position);
		Assert.Equal(4, MyField.getBlock(10, 10, 10));
	}

	[Fact]
	public void the_round_timer_runs_out_into_the_results_with_the_weapon_kills_stored()
	{
		LordevanGameMode.SetGemeMode(1, GameParams.GetGameStage("1"));
		GameParams.ROUND_TIME_MODE = true;
		lordevan_mine_controller mc = LevelScene.make(FmStatManager.current_fm_file_path);
		EngineHost.Frame();
		// Two kills with weapon 108 add 30 and 20 destroy points, which gives 50 team points and a
		// weapon_kills_108 count of 2.
		mc.increment_destroy_point(30, 108, 0);
		mc.increment_destroy_point(20, 108, 1);
		// Frames(n, dt) advances n frames of dt seconds. After 180 seconds no scene has loaded
		// yet, and the result scene comes within ten more.
		EngineHost.Frames(180, 1f);
		Assert.Empty(EngineHost.levels);
		EngineHost.Frames(10, 1f);
		Assert.Equal(new[] { "menu_result" }, EngineHost.levels);
		Assert.Equal(50, lordevan_mine_controller.team_destroy_points);
		Assert.Equal(2, DataController.road_int("weapon_kills_108", 0));
		Assert.True(FmStatSharp.game_play_time >= 180f);
	}

	[Fact]
	public void the_health_widget_and_score_board_follow_the_player_list()
	{
		lordevan_mine_controller mc = LevelScene.make("hud.fm");
		EngineHost.Frame();
		hf_player_health h = mc.player_health_obj.GetComponent<hf_player_health>();
		mc.rpc_player_health(0.25f, Network.player);
		mc.set_player_color(2, Network.player);
		// Health 0.25 fills a quarter of the gauge, and colour index 2 tints the name label with
		// GameParams.GetPlayerColor(2).
		Assert.Equal(0.25f, h.health_gauge.GetComponent<UISprite>().fillAmount);
		Assert.Equal(GameParams.GetPlayerColor(2), label(h.player_name).color);
		Assert.Equal(0, lordevan_mine_controller.playerList[0].health_obj_index);
		// The local player holds widget index 0, so the next free index is 1.
		Assert.Equal(1, mc.get_health_obj_index());

		GameObject row = EngineHost.Prefab("score_row");
		entry_result_overview e = row.AddComponent<entry_result_overview>();
		foreach (string f in new[] { "place_obj", "name_obj", "kills_obj", "death_obj", "score_obj" })
			typeof(entry_result_overview).GetField(f).SetValue(e, new GameObject(f).AddComponent<Text>());
		Text place = e.place_obj; place.transform.parent = row.transform;
		Text name = e.name_obj; name.transform.parent = row.transform;
		e.bg_obj = row.AddComponent<Image>();
		e.bg_highlight_obj = new GameObject("highlight");
		e.bg_highlight_obj.transform.parent = row.transform;
		lordevan_mine_controller.playerList.Insert(0, new FPSPlayerNodeFm { playerName = "Ann", networkPlayer = new NetworkPlayer { index = 1 } });
		GameObject board = new GameObject("board");
		board.SetActive(false);
		lordevan_in_game_score score = board.AddComponent<lordevan_in_game_score>();
		score.contents_overview = new GameObject("contents");
		score.entry_overview_prefab = row;
		// generate_score_lines returns 2 for the two players. The contents then hold three rows: a
		// NAME header first, then the players in list order with Ann, inserted at 0, ahead of
		// Player.
		Assert.Equal(2, score.generate_score_lines());
		Text[] names = score.contents_overview.GetComponentsInChildren(typeof(entry_result_overview)).Select(c => ((entry_result_overview)c).name_obj).ToArray();
		Assert.Equal(new[] { "NAME", "Ann", "Player" }, names.Select(t => t.text));
	}

	[Fact]
	public void a_dead_player_counts_down_and_respawns_at_a_spawn_point()
	{
		FmStatSharp.is_edit_mode = true;
		lordevan_mine_controller mc = LevelScene.make("respawn.fm");
		FmStatSharp.is_edit_mode = false;
		message_probe probe = lordevan_mine_controller.player_obj.AddComponent<message_probe>();
		EngineHost.Frame();
		lordevan_mine_controller.player_cont_comp.is_dead = true;
		mc.self_player_dead(true);
		Assert.True(mc.respawn_label.activeSelf);
		// The countdown starts at 10 and drops one each second. After five one-second frames it
		// reads 5. After nine, the respawn message has been sent, and two more frames bring
		// start_from_respawn and hide the label.
		Assert.Equal("RESPAWN\n10", label(mc.respawn_label).text);
		EngineHost.Frames(5, 1f);
		Assert.Equal("RESPAWN\n5", label(mc.respawn_label).text);
		EngineHost.Frames(4, 1f);
		Assert.StartsWith("respawn (", probe.got.Single());
		// The respawn position must be one unit above one of the spawn points, compared through
		// the probe's text.
		Assert.Contains(lordevan_mine_controller.player_spawn_objs, s => "respawn " + (s.transform.position + new Vector3(0, 1, 0)) == probe.got[0]);
		EngineHost.Frames(2, 1f);
		Assert.Equal("start_from_respawn", probe.got.Last());
		Assert.False(mc.respawn_label.activeSelf);
	}

	[Fact]
	public void deaths_cost_tickets_after_fifteen_seconds_and_the_last_ticket_ends_an_online_round()
	{
		lordevan_mine_controller mc = LevelScene.make("tickets.fm");
		EngineHost.Frame();
		// Zero ready_time and a round_time of 100 set the clock. A death with connected_round_time
		// 110 is ten seconds in and costs nothing, while 115 is fifteen seconds in and costs ten
		// tickets, from 100 to 90.
		lordevan_mine_controller.ready_time = 0;
		lordevan_mine_controller.round_time = 100;
		lordevan_mine_controller.playerList[0].connected_round_time = 110;
		mc.rpc_dead(Network.player);
		Assert.Equal(100, mc.team_ticket);
		lordevan_mine_controller.playerList[0].connected_round_time = 115;
		mc.rpc_dead(Network.player);
		Assert.Equal(90, mc.team_ticket);
		// As server, a death with 10 tickets left drops the label to 0, and one frame later
		// menu_result loads.
		Network.peerType = NetworkPeerType.Server;
		mc.team_ticket = 10;
		mc.rpc_dead(Network.player);
		Assert.Equal("0", mc.team_ticket_label_comp.text);
		EngineHost.Frame();
		Assert.Equal(new[] { "menu_result" }, EngineHost.levels);
	}

	[Fact]
	public void kills_are_counted_and_written_to_the_kill_feed_which_fades()
	{
		lordevan_mine_controller mc = LevelScene.make("kills.fm");
		EngineHost.Frame();
		NetworkPlayer other = new NetworkPlayer { index = 1 };
		lordevan_mine_controller.playerList.Add(new FPSPlayerNodeFm { playerName = "Bo", networkPlayer = other });
		// KillMes carries the killer and weapon 109. Bo gains a kill and the local player a death,
		// and the feed line shows the killer in green, the bracketed weapon name, then the victim
		// in red.
		mc.killed_by(new KillMes(other, 109));
		Assert.Equal(1, lordevan_mine_controller.playerList[1].kills);
		Assert.Equal(1, lordevan_mine_controller.playerList[0].deaths);
		UITextList feed = mc.kill_log_win_obj.GetComponent<lordevan_chat_win>().text_list_obj.GetComponent<UITextList>();
		Assert.Equal("[00FF00]Bo[-][SNIPER RIFLE][FF0000]Player[-]", feed.lines.Single());
		// A kill by the local player's own NetworkPlayer is written as KIA followed by the name.
		mc.killed_by(Network.player);
		Assert.Equal("[KIA][00FF00]Player[-]", feed.lines.Last());
		Assert.True(feed.textLabel.enabled);
		// Nine one-second frames are enough for the feed to hide its label.
		EngineHost.Frames(9, 1f);
		Assert.False(feed.textLabel.enabled);
		// Destroy points go to both the team total and the local player's score.
		mc.increment_destroy_point(15, 107, 0);
		Assert.Equal(15, lordevan_mine_controller.team_destroy_points);
		Assert.Equal(15, lordevan_mine_controller.playerList[0].score);
	}

	// A pickup as the level holds it; the engine calls OnTriggerEnter when the player walks into it.
	internal static uv_texture pickup(System.Action<uv_texture> kind)
	{
		// The object stays inactive while kind sets the item's flags, so Awake and OnEnable only
		// run, with those flags set, on SetActive(true).
		GameObject go = new GameObject("pickup", typeof(MeshFilter));
		go.SetActive(false);
		uv_texture item = go.AddComponent<uv_texture>();
		item.is_item = true;
		kind(item);
		go.SetActive(true);
		return item;
	}

	internal static lordevan_game_ui_js game_ui()
	{
		GameObject go = new GameObject("game_ui");
		go.SetActive(false);
		lordevan_game_ui_js ui = go.AddComponent<lordevan_game_ui_js>();
		ui.bottom_mes_point = new GameObject("bottom").transform;
		// The ammo message prefab gets its icon and text as children, so each copy the UI shows
		// has its own.
		GameObject mes = EngineHost.Prefab("ammo_message");
		ammo_message m = mes.AddComponent<ammo_message>();
		m.icon_image = new GameObject("icon").AddComponent<Image>();
		m.icon_image.transform.parent = mes.transform;
		m.message_text = new GameObject("text").AddComponent<Text>();
		m.message_text.transform.parent = mes.transform;
		ui.prefab_ammo_message = mes;
		go.SetActive(true);
		GameObject materials = new GameObject("materials");
		materials.AddComponent<lordevan_material_manager>().icon_sprites = Resources.LoadAll("terrain_rep", typeof(Sprite)).Cast<Sprite>().ToArray();
		return ui;
	}

	[Fact]
	public void pickups_refill_ammo_cure_and_fill_the_slots()
	{
		lordevan_mine_controller mc = LevelScene.make("pickups.fm");
		lordevan_game_ui_js ui = game_ui();
		message_probe player = lordevan_mine_controller.player_obj.AddComponent<message_probe>();
		foreach (int id in new[] { 5, 108 })
		{
			GameObject weapon = new GameObject("weapon" + id, typeof(message_probe));
			vp_FPSShooter s = weapon.AddComponent<vp_FPSShooter>();
			// Weapon 108 is marked as owned and weapon 5 is not. The ammo pickup then shows +30,
			// and the owned weapon at index 1 receives get_weapon_magazine.
			s.weapon_id = id; s.is_own = id == 108; s.AmmoMaxCount = 30;
			lordevan_mine_controller.player_camera_comp.m_Weapons.Add(weapon);
		}
		EngineHost.Frame();
		Collider body = lordevan_mine_controller.player_obj.AddComponent<Collider>();
		uv_texture ammo = pickup(p => p.is_ammo = true);
		EngineHost.Frame();
		ammo.OnTriggerEnter(body);
		Assert.Equal("+30", ui.bottom_mes_point.GetComponentInChildren(typeof(ammo_message)).GetComponent<ammo_message>().message_text.text);
		Assert.Equal("get_weapon_magazine", lordevan_mine_controller.player_camera_comp.m_Weapons[1].GetComponent<message_probe>().got.Single());
		pickup(p => p.is_health = true).OnTriggerEnter(body);
		Assert.Contains("Cure 10", player.got);
		uv_texture block = pickup(p => { });
		block.set_uv(45);
		block.OnTriggerEnter(body);
		EngineHost.Frame();
		// A destroyed UnityEngine.Object tests as false, so this checks the ammo pickup is gone
		// after the frame.
		Assert.False(ammo);
		Assert.Equal(21, lordevan_mine_controller.player_class_obj.item_slots_num[25]);
		// Coins add to data_total_gems in saved data: 40 from zero.
		mc.get_item_coin(40);
		Assert.Equal(40, DataController.road_int("data_total_gems", 0));
	}

	[Fact]
	public void owned_shop_weapons_join_the_start_kit()
	{
		// The bought machine gun, written through WriteEnc, puts weapon 108 after the default 5 in
		// the kit.
		ZDatabase.instance.WriteEnc("weapon_machine_gun_buy", 1);
		LevelScene.make("kit.fm");
		short[] weapons = lordevan_mine_controller.player_class_obj.weapon_slots;
		Assert.Equal(new short[] { 5, 108 }, weapons.Take(2));
		Assert.Equal(4, lordevan_mine_controller.player_class_obj.item_slots[24]);
	}

	[Fact]
	public void damage_numbers_rise_and_fade_the_hands_take_the_skin_and_the_view_bobs_and_zooms()
	{
		GameObject service = new GameObject("TargetService");
		TargetService ts = service.AddComponent<TargetService>();
		ts.main_camera = new GameObject("main", typeof(Camera)).GetComponent<Camera>();
		ts.hud_camera = new GameObject("hud", typeof(Camera)).GetComponent<Camera>();
		ts.damage_ind_parent = new GameObject("damage_parent");
		GameObject prefab = EngineHost.Prefab("damage_ind");
		damage_ind d = prefab.AddComponent<damage_ind>();
		d.damage_text = new GameObject("text").AddComponent<Text>();
		d.damage_text.transform.parent = prefab.transform;
		ts.prefab_damage_ind = prefab;
		damage_ind.spawn_damage_ind(new Vector3(0, 0, 10), 35, true);
		damage_ind shown = (damage_ind)ts.damage_ind_parent.GetComponentInChildren(typeof(damage_ind));
		Assert.Equal("35", shown.damage_text.text);
		// After 45 frames of 0.02 seconds, 0.9 seconds in all, the text is more than half faded
		// and has risen. By 1.7 seconds the indicator has been destroyed.
		EngineHost.Frames(45, 0.02f);
		Assert.True(shown.damage_text.color.a < 0.5f);
		Assert.True(shown.damage_text.transform.localPosition.y > 0);
		EngineHost.Frames(40, 0.02f);
		Assert.False(shown);

		// A data_skin_3 value of 2 picks chara_skins[2], named skin2, for the hand renderers after
		// a frame.
		ZDatabase.instance.WriteEnc("data_skin_3", 2);
		GameObject materials = new GameObject("materials");
		materials.AddComponent<lordevan_material_manager>().chara_skins = new[] { new Material(), new Material(), new Material { name = "skin2" } };
		GameObject hand = new GameObject("hand", typeof(SkinnedMeshRenderer));
		GameObject hands = new GameObject("hands");
		hands.AddComponent<lordevan_hand_weapons>().hand_skin_objs = new[] { hand };
		EngineHost.Frame();
		Assert.Equal("skin2", hand.GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);

		GameObject cam = new GameObject("cam", typeof(Camera));
		GameObject gun = new GameObject("gun");
		gun.transform.parent = cam.transform;
		hf_hover_move hover = gun.AddComponent<hf_hover_move>();
		EngineHost.Frame();
		// The camera fov reads 60 after one frame. Walking raises the gun, and a zoom target
		// brings the fov to 40, to two decimal places, within one second.
		Assert.Equal(60f, cam.camera.fov);
		hover.start_walk();
		EngineHost.Frames(10, 0.05f);
		Assert.True(gun.transform.localPosition.y > 0);
		hover.set_target_zoom(new Vector3(0, -0.1f, 0.2f));
		EngineHost.Frames(20, 0.05f);
		Assert.Equal(40f, cam.camera.fov, 2);
	}

	[Fact]
	public void a_joining_player_gets_the_map_asks_for_its_chunks_and_draws_those_it_gets()
	{
		// NetworkView.sent collects every RPC call by name and arguments, so the server's replies
		// can be replayed into a client scene.
		var sent = NetworkView.sent = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object[]>>();
		FmStatSharp.is_edit_mode = true;
		lordevan_mine_controller server = LevelScene.make("stream.fm");
		// Block 5 fills a box inside chunk 0,0,0. Its blocks are copied here to compare with what
		// the client ends up with.
		MyField.fill(3, 3, 3, 12, 9, 12, 5);
		Chunk sent_chunk = MyField.getChunk(0, 0, 0);
		MyField.getBothBox(sent_chunk, 0, 0, 0, 16, 16, 16);
		short[] blocks = (short[])sent_chunk.blocks.Clone();
		server.SendMessage("OnPlayerConnected", new NetworkPlayer { index = 1 });
		server.request_chunk(new NetworkPlayer { index = 1 }, 0, 0, 0, 0, 0);
		// The connect sends set_map_basic_info, and the request for chunk 0,0,0 sends
		// reply_chunk3.
		Assert.Equal(new[] { "set_map_basic_info", "reply_chunk3" }, sent.Select(c => c.Key));
		var from_server = sent.ToArray();

		// The host is reset and the same map is made as a client. Replaying the two server calls
		// gives it the map info and one chunk.
		EngineHost.Reset(data_dir);
		sent.Clear();
		Network.peerType = NetworkPeerType.Client;
		lordevan_mine_controller client = LevelScene.make("stream.fm");
		client.stage_background_comp = new GameObject("bg").AddComponent<init_stage_background>();
		client.stage_background_comp.fog_colors = new[] { Color.white };
		client.stage_background_comp.sky_materials_r = new string[1];
		foreach (var call in from_server) client.networkView.receive(call);
		EngineHost.Frame();
		object[][] asked = sent.Where(c => c.Key == "request_chunk").Select(c => c.Value).ToArray();
		// The client asks for 17 chunks, none whose three coordinates sum to zero, so chunk 0,0,0
		// is not asked for again.
		Assert.Equal(17, asked.Length);
		Assert.DoesNotContain(asked, a => (int)a[3] + (int)a[4] + (int)a[5] == 0);
		// Chunk 1,0,0 is marked as asked for and has no mesh yet. The received chunk has its mesh
		// and the same blocks, including 5 at 7,5,7 inside the filled box.
		Assert.Equal(1, MyField.getChunk(1, 0, 0).network_stats);
		Assert.Null(MyField.getChunk(1, 0, 0).block_obj);
		Assert.NotNull(MyField.getChunk(0, 0, 0).block_obj);
		Assert.Equal(blocks, MyField.getChunk(0, 0, 0).blocks);
		Assert.Equal(5, MyField.getBlock(7, 5, 7));
		Assert.Empty(EngineHost.exceptions);
	}
}
