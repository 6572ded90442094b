/*
 * Checks the results screen and the statistics screen, both built from what a finished round
 * leaves behind. round fills the mine controller's player list and weapon kill table the way a
 * level would. result_scene makes menu_result and runs one frame. The test then reads the rows,
 * the labels and the gem total, and calls relaunch to check what was written to storage.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : EngineTest
{
	// menu_result, as the start makes it.
	static hf_result_controller result_scene()
	{
		hf_result_controller r = ResultScene.make();
		EngineHost.Frame();
		return r;
	}

	static string text(GameObject go) { return go.GetComponent<Text>().text; }

	static T[] rows<T>(GameObject contents) where T : Component { return contents.GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

	static void round(bool local, int kills, int deaths)
	{
		FmStatSharp.is_local_game = local;
		// Ann is another player, with index 1 and 2 kills. The local Player uses Network.player,
		// so the result screen can tell which row is the local one.
		lordevan_mine_controller.playerList.Add(new FPSPlayerNodeFm { playerName = "Ann", networkPlayer = new NetworkPlayer { index = 1 }, kills = 2 });
		lordevan_mine_controller.playerList.Add(new FPSPlayerNodeFm { playerName = "Player", networkPlayer = Network.player, kills = kills, deaths = deaths });
		// Three kills with weapon 108 produce the single weapon row and the machine gun
		// achievement.
		lordevan_mine_controller.weapon_kills_dic[108] = 3;
	}

	[Fact]
	public void a_won_mission_scores_the_players_and_pays_the_reward_once()
	{
		ZDatabase.instance.WriteEnc("data_total_zombies", 8);
		LordevanGameMode.SetGemeMode(1, GameParams.GetGameStage("2"));
		FmStatSharp.is_mission_success = true;
		round(true, 5, 1);
		hf_result_controller r = result_scene();
		// The first row is the header. Player, with 5 kills and 1 death, has a score of 4 and is
		// ranked above Ann and highlighted.
		Assert.Equal(new[] { "NAME", "Player", "Ann" }, rows<entry_result_overview>(r.contents_overview).Select(e => e.name_obj.text));
		Assert.Equal("4", rows<entry_result_overview>(r.contents_overview)[1].score_obj.text);
		Assert.True(rows<entry_result_overview>(r.contents_overview)[1].bg_highlight_obj.activeSelf);
		Assert.Equal("KILLS 3", rows<entry_weapons>(r.contents_weapons).Single().kills_obj.text);
		string[] shown = rows<entry_achievement>(r.contents_achivements).Select(a => a.title_obj.text).ToArray();
		Assert.Equal(new[] { "ZOMBIE HUNTER I", "ZOMBIE HUNTER II", "MACHINE GUN MASTER" }, shown);
		Assert.Equal("MISSION\nSUCCESS", text(r.label_mission_obj));
		// The gem total is 1500 + 4 × 8 + 500 = 2032, where 32 comes from the score of 4. The
		// player list is cleared once the results are built.
		Assert.Equal(1500 + 4 * 8 + 500, LordevanDataManager.data_total_gems);
		Assert.True(r.retry_button_obj.activeSelf);
		Assert.Empty(lordevan_mine_controller.playerList);
		relaunch();
		// After a restart the stored zombie total is the earlier 8 plus this round's 5 kills,
		// which makes 13.
		Assert.Equal(13, DataController.road_int("data_total_zombies", 0));
		Assert.Equal(4, DataController.road_int("data_best_score", 0));
		Assert.True(LordevanDataManager.is_mission_cleared("2"));
		Assert.Equal(2032, DataController.road_int("data_total_gems", 0));

		DataController.load_all_data();
		round(true, 1, 0);
		r = result_scene();
		// A second round with one kill adds only 8 gems, so the mission's part of the 2032 is not
		// paid again.
		Assert.Equal(2032 + 8, LordevanDataManager.data_total_gems);
		r.gameObject.AddComponent<hf_menu_controller>();
		// The retry message needs an hf_menu_controller on the same object. After 30 frames the
		// map menu has loaded.
		r.SendMessage("push_retry_button");
		EngineHost.Frames(30);
		Assert.Equal(new[] { "menu_map" }, EngineHost.levels);
	}

	[Fact]
	public void a_lost_mission_and_a_custom_map_earn_no_mission_or_kill_gems()
	{
		// Mode 3 on the custom map mine.fm ends as a failed mission. Its 6 kills add neither gems
		// nor zombie total.
		LordevanGameMode.SetGemeMode(3, GameParams.GetGameStage("2"), "mine.fm");
		round(true, 6, 0);
		hf_result_controller r = result_scene();
		Assert.Equal("MISSION\nFAILED", text(r.label_mission_obj));
		Assert.Equal(0, LordevanDataManager.data_total_gems);
		Assert.Equal(0, DataController.road_int("data_total_zombies", 0));
	}

	[Fact]
	public void an_online_round_keeps_the_team_score_and_a_forced_disconnect_is_told()
	{
		LordevanGameMode.SetMultiplayerGameMode(false, 1);
		lordevan_mine_controller.team_destroy_points = 77;
		FmStatSharp.is_force_disconnect = true;
		// On the Android platform the forced disconnect is told through the logged info line.
		Application.platform = RuntimePlatform.Android;
		round(false, 3, 1);
		hf_result_controller r = result_scene();
		Assert.Equal("TEAM SCORE\n77", text(r.label_mission_obj));
		// An online result counts down to the next game and hides retry. The team score of 77
		// becomes both the best and the total stored value.
		Assert.True(r.next_game_label.activeSelf && r.next_count_label.activeSelf);
		Assert.False(r.retry_button_obj.activeSelf);
		Assert.Contains("Info: Disconnected from host.", EngineHost.log);
		Assert.Equal(77, DataController.road_int("data_best_team_score", 0));
		Assert.Equal(77, DataController.road_int("data_total_team_score", 0));
	}

	[Fact]
	public void a_round_costs_a_stamina_point_and_counts_once_half_the_round_is_played()
	{
		round(true, 0, 0);
		hf_result_controller r = result_scene();
		DataController.data_stamina = 1;
		// The second decrease at 0 stamina leaves the stored value at 0 instead of going below it.
		r.decrease_stamina();
		r.decrease_stamina();
		Assert.Equal(0, DataController.road_int("data_stamina", 5));
		// 149 seconds of play is not enough, and 150 is.
		FmStatSharp.game_play_time = 149;
		Assert.False(r.is_played_enough());
		FmStatSharp.game_play_time = 150;
		Assert.True(r.is_played_enough());
	}

	[Fact]
	public void the_statistics_screen_shows_totals_weapon_kills_and_each_achievement_with_its_progress()
	{
		ZDatabase.instance.WriteEnc("data_total_zombies", 40);
		ZDatabase.instance.WriteEnc("weapon_kills_109", 12);
		GameObject go = new GameObject("stats");
		// The object stays inactive until every field and prefab is assigned, so the screen builds
		// its rows with all of them in place.
		go.SetActive(false);
		lordevan_stats_ui s = go.AddComponent<lordevan_stats_ui>();
		s.contents_overview = new GameObject("overview");
		s.contents_weapons = new GameObject("weapons");
		s.contents_achivements = new GameObject("achievements");
		GameObject pair = EngineHost.Prefab("pair");
		entry_overview o = pair.AddComponent<entry_overview>();
		o.key_obj = child<Text>(pair, "key");
		o.data_obj = child<Text>(pair, "data");
		s.entry_overview_prefab = pair;
		s.entry_weapon_prefab = ResultScene.weapon_prefab();
		s.entry_achivement_prefab = ResultScene.achievement_prefab();
		go.SetActive(true);
		EngineHost.Frame();
		// 40 stored zombie kills appear on the TOTAL ZOMBIE KILLS row, and 12 kills stored for
		// weapon 109 appear on the SNIPER RIFLE row.
		Assert.Equal("40", rows<entry_overview>(s.contents_overview).Single(e => e.key_obj.text == "TOTAL ZOMBIE KILLS").data_obj.text);
		Assert.Equal("KILLS 12", rows<entry_weapons>(s.contents_weapons).Single(w => w.name_obj.text == "SNIPER RIFLE").kills_obj.text);
		entry_achievement[] achievements = rows<entry_achievement>(s.contents_achivements);
		// With 40 kills, the third hunter achievement is not listed. The second shows 40 / 100 and
		// a 0.4 bar, and only the first is green.
		Assert.DoesNotContain(achievements, a => a.title_obj.text == "ZOMBIE HUNTER III");
		entry_achievement second = achievements.Single(a => a.title_obj.text == "ZOMBIE HUNTER II");
		Assert.Equal("40 / 100", second.proggress_obj.text);
		Assert.Equal(0.4f, second.proggress_bar.fillAmount, 3);
		Assert.Equal(Color.green, achievements.Single(a => a.title_obj.text == "ZOMBIE HUNTER I").bg_obj.color);
		Assert.NotEqual(Color.green, second.bg_obj.color);
	}
}
