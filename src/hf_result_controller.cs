/*
 * Builds the end-of-match result screen from the player list and weapon kill table held statically
 * by lordevan_mine_controller, and records the match. Awake loads saved data and, when there are
 * no players outside a dedicated server, sets up a test stage and two test players. Start scores
 * and ranks the players, fills the overview, weapon and achievement lists through set_entry, and
 * grants gems. Outside custom maps it also adds kills and score to the saved totals and reports
 * them through Social. Order in Start matters: gem rewards read achievements before they are
 * stored, and the static state is cleared only at the end.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class hf_result_controller : MonoBehaviour
{
	public GameObject gold_icon_obj;

	public GameObject label_mission_obj;

	public GameObject got_gems_label;

	private Text got_gems_label_comp;

	public GameObject total_gems_label;

	private Text total_gems_label_comp;

	public GameObject score_line_prefab;

	public GameObject score_grid_obj;

	private string stage_leaderboard_id;

	private string sum_leaderboard_id;

	private int player_num;

	public GameObject retry_button_obj;

	public GameObject next_game_label;

	public GameObject next_count_label;

	public int current_score;

	private int sprite_num;

	/// <summary>
	/// Sprites loaded from the "terrain_rep" resource folder; generate_weapon_kills_lines indexes
	/// it by a texture slot that ChunkMaker.select_uv picks.
	/// </summary>
	public UnityScript.Lang.Array _sprite;

	public GameObject contents_overview;

	public GameObject contents_weapons;

	public GameObject contents_achivements;

	public GameObject entry_overview_prefab;

	public GameObject entry_weapon_prefab;

	public GameObject entry_achivement_prefab;

	public virtual void Awake()
	{
		DataController.load_all_data();
		player_num = lordevan_mine_controller.playerList.Count;
		_sprite = Resources.LoadAll("terrain_rep", typeof(Sprite));
		// With no players and no dedicated server, a test stage in mode 3 and generated players
		// stand in, so the screen still has data to show.
		if (player_num == 0 && !FmStatSharp.is_dedicated)
		{
			Debug.Log("no score data");
			FmStatSharp.current_game_stage = GameParams.GetGameStage("test");
			FmStatSharp.current_game_stage.game_mode = 3;
			FmStatSharp.is_local_game = true;
			generate_test_data();
		}
	}

	public virtual void Start()
	{
		Screen.lockCursor = false;
		// Found by matching Network.player rather than by position, so it does not depend on the
		// sort below; it drives the kill reward and the score reports.
		current_score = get_score();
		calc_players_score();
		// calc_players_score must run first, because the comparison reads player.score; the lines
		// are then built in ranked order, so place 1 is the highest score.
		sort_players();
		int player_place = generate_score_lines();
		generate_weapon_kills_lines();
		// Custom maps and custom multiplayer games leave the saved totals, best scores and
		// leaderboards untouched.
		if (!FmStatSharp.is_custom_map && !FmStatSharp.is_custom_multi)
		{
			DataController.data_total_zombies = (int)(DataController.data_total_zombies + get_kills());
			ZDatabase.instance.WriteEnc("data_total_zombies", DataController.data_total_zombies);
			Social.ReportScore(DataController.data_total_zombies, "com.dordelix.dblocks3.totalZombiesKilled", delegate(bool result)
			{
				if (result)
				{
					Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					Debug.Log("Failed to report achievement");
				}
			});
			// Taken from the total before the += below, so it equals the new saved total.
			int new_total_score = DataController.data_total_score + current_score;
			DataController.data_total_score += current_score;
			ZDatabase.instance.WriteEnc("data_total_score", DataController.data_total_score);
			Social.ReportScore(new_total_score, "com.dordelix.dblocks3.totalScore", delegate(bool result)
			{
				if (result)
				{
					Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					Debug.Log("Failed to report achievement");
				}
			});
			// The match score goes to one leaderboard in local play and another in network play.
			if (FmStatSharp.is_local_game == true)
			{
				sum_leaderboard_id = "com.dordelix.dblocks3.score";
			}
			else
			{
				sum_leaderboard_id = "com.dordelix.dblocks3.multiScore";
			}
			Social.ReportScore(current_score, sum_leaderboard_id, delegate(bool result)
			{
				if (result)
				{
					Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					Debug.Log("Failed to report achievement");
				}
			});
			update_best_score(current_score);
			// Team points are reported and saved only for network games.
			if (!FmStatSharp.is_local_game)
			{
				Social.ReportScore(lordevan_mine_controller.team_destroy_points, "com.dordelix.dblocks3.multiTeamScore", delegate(bool result)
				{
					if (result)
					{
						Debug.Log("Successfully reported achievement progress");
					}
					else
					{
						Debug.Log("Failed to report achievement");
					}
				});
				update_best_team_score(lordevan_mine_controller.team_destroy_points);
				update_total_team_score(lordevan_mine_controller.team_destroy_points);
			}
		}
		got_gems_label_comp = (Text)got_gems_label.GetComponent(typeof(Text));
		total_gems_label_comp = (Text)total_gems_label.GetComponent(typeof(Text));
		got_gems_label_comp.text = string.Empty;
		if (FmStatSharp.is_mission_success == true)
		{
			// The first label line shows the stage reward on success; the second line shows the
			// kill and achievement reward.
			got_gems_label_comp.text = "+" + FmStatSharp.current_game_stage.reward.ToString() + "G";
		}
		got_gems_label_comp.text = got_gems_label_comp.text + "\n";
		got_gems_label_comp.text = got_gems_label_comp.text + "+" + get_score_reward().ToString() + "G";
		// get_add_gems must run before save_mission_cleared, so a first clear still finds the
		// mission uncleared and pays the stage reward. It must also run before
		// generate_achievement_lines, so achievements not yet stored still count.
		LordevanDataManager.data_total_gems += get_add_gems();
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		total_gems_label_comp.text = LordevanDataManager.data_total_gems.ToString() + "G";
		if (FmStatSharp.is_local_game == true && FmStatSharp.is_mission_success == true)
		{
			Debug.Log("Local game, so mission clear data saved.");
			// The rank is reported only when save_mission_cleared returns true.
			if (LordevanDataManager.save_mission_cleared(FmStatSharp.current_game_stage.name))
			{
				Social.ReportScore(LordevanDataManager.player_rank, "com.dordelix.dblocks3.rank", delegate(bool result)
				{
					if (result)
					{
						Debug.Log("Successfully reported achievement progress");
					}
					else
					{
						Debug.Log("Failed to report achievement");
					}
				});
			}
		}
		if (Network.isServer)
		{
			Network.maxConnections = -1;
		}
		// The disconnect notice is shown only on Android and iOS.
		if (FmStatSharp.is_force_disconnect && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
		{
			NativeDialogs.Instance.ShowMessageBox("Info", "Disconnected from host.", new string[1]
			{
				"OK"
			}, delegate(string b)
			{
				Debug.Log("button clicked : " + b.ToString());
			});
		}
		// Local games offer a retry button; network games show the next-game labels instead.
		if (FmStatSharp.is_local_game)
		{
			next_game_label.SetActive(false);
			next_count_label.SetActive(false);
			retry_button_obj.SetActive(true);
		}
		else
		{
			next_game_label.SetActive(true);
			next_count_label.SetActive(true);
			retry_button_obj.SetActive(false);
		}
		Text mission_label = (Text)label_mission_obj.GetComponent(typeof(Text));
		if (FmStatSharp.is_mission_success == true)
		{
			mission_label.text = "MISSION\nSUCCESS";
		}
		else
		{
			mission_label.text = "MISSION\nFAILED";
			mission_label.color = Color.red;
		}
		// In game modes 3 and 5 this overrides the mission text set just above: the label is
		// hidden in local play and shows team points in network play.
		if (FmStatSharp.current_game_stage.game_mode == 3 || FmStatSharp.current_game_stage.game_mode == 5)
		{
			if (FmStatSharp.is_local_game)
			{
				label_mission_obj.SetActive(false);
			}
			else
			{
				mission_label.text = "TEAM SCORE\n" + lordevan_mine_controller.team_destroy_points.ToString();
				mission_label.color = Color.green;
			}
		}
		generate_achievement_lines();
		// A mission played on the game's own map spends one stamina; an adventure map (.fhd) needs none.
		if (FmStatSharp.is_local_game && !FmStatSharp.is_custom_map && !FmStatManager.current_fm_file_path.EndsWith(".fhd")) decrease_stamina();
		PlayerPrefs.Save();
		// Kept last: every step above reads lordevan_mine_controller's static state.
		lordevan_mine_controller.clear_static_vals();
	}

	public virtual void update_best_score(int p_score)
	{
		// Reads the stored best with a default of 0; a score equal to the best does not overwrite
		// it.
		int best_score = DataController.road_int("data_best_score", 0);
		if (p_score > best_score)
		{
			DataController.data_best_score = p_score;
			ZDatabase.instance.WriteEnc("data_best_score", p_score);
		}
	}

	public virtual void update_best_team_score(int p_score)
	{
		int best_team_score = DataController.road_int("data_best_team_score", 0);
		if (p_score > best_team_score)
		{
			ZDatabase.instance.WriteEnc("data_best_team_score", p_score);
		}
	}

	public virtual void update_total_team_score(int p_score)
	{
		int total_team_score = DataController.road_int("data_total_team_score", 0);
		// Adds to the stored sum each time, with no best-of check.
		ZDatabase.instance.WriteEnc("data_total_team_score", total_team_score + p_score);
	}

	public virtual int generate_score_lines()
	{
		// Adds an entry with place 0 and no player ahead of the ranked entries.
		set_overview_entry(0, null);
		int result = 0;
		int place = 1;
		// Each player gets a score line and an overview entry. The return is the local player's
		// place, for example 2 when the local player ranks second of three, or 0 when no entry
		// matches Network.player.
		foreach (FPSPlayerNodeFm player in lordevan_mine_controller.playerList)
		{
			player.player_score_line_obj = (GameObject)UnityEngine.Object.Instantiate(score_line_prefab, new Vector3(0f, 0f, -0.1f), Quaternion.identity);
			player.player_score_line_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			player.player_score_line_obj.SendMessage("set_player", player.networkPlayer, SendMessageOptions.DontRequireReceiver);
			player.player_score_line_obj.SendMessage("set_ran_pan", place, SendMessageOptions.DontRequireReceiver);
			set_overview_entry(place, player);
			if (player.networkPlayer == Network.player)
			{
				result = place;
			}
			place++;
		}
		return result;
	}

	public virtual void generate_weapon_kills_lines()
	{
		// No kill table means an empty weapon list.
		if (lordevan_mine_controller.weapon_kills_dic == null)
		{
			return;
		}
		foreach (int icon_id in lordevan_mine_controller.weapon_kills_dic.Keys)
		{
			ShopItem shopItem = GameParams.GetWeaponFromIconId(icon_id);
			// Icon ids that map to no weapon are skipped.
			if (shopItem != null)
			{
				ChunkMaker.select_uv((short)shopItem.icon_id);
				int kills = lordevan_mine_controller.weapon_kills_dic[icon_id];
				// select_uv fills ChunkMaker.uv_textures for the weapon's icon, and slot 2 picks
				// the sprite shown.
				Sprite weapon_sprite = (Sprite)_sprite[ChunkMaker.uv_textures[2]];
				set_weapon_entry(weapon_sprite, shopItem.show_name, kills.ToString());
			}
		}
	}

	public virtual void generate_achievement_lines()
	{
		string[] ac_list = lordevan_achievement_data.ac_list;
		for (int index = 0; index < ac_list.Length; index++)
		{
			lordevan_achievement achieve = lordevan_achievement.get_achievement(ac_list[index]);
			// Achievements that are missing or for which is_too_high is true are neither stored
			// nor listed.
			if (achieve == null || achieve.is_too_high())
			{
				continue;
			}
			int result = achieve.store_achieve();
			// A store_achieve result of 1 is always listed; a result of 2 only when this match
			// made progress toward it.
			if (result == 1 || (result == 2 && has_progress(achieve)))
			{
				set_achievement_entry(achieve);
			}
		}
	}

	public virtual bool has_progress(lordevan_achievement p_achieve)
	{
		// The total-zombies achievement counts as progressed when the local player has any kill.
		if (p_achieve.data_key == "data_total_zombies" && get_kills() > 0)
		{
			return true;
		}
		if (lordevan_mine_controller.weapon_kills_dic == null)
		{
			return false;
		}
		foreach (int icon_id in lordevan_mine_controller.weapon_kills_dic.Keys)
		{
			ShopItem shopItem = GameParams.GetWeaponFromIconId(icon_id);
			// Type 2 achievements count when their weapon icon id has an entry in the kill table.
			if (shopItem != null && p_achieve.achieve_type == 2 && p_achieve.weapon_icon_id == shopItem.icon_id)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void set_overview_entry(int p_place, FPSPlayerNodeFm p_entry)
	{
		GameObject entry_obj = set_entry(contents_overview, entry_overview_prefab);
		entry_result_overview entry_comp = (entry_result_overview)entry_obj.GetComponent(typeof(entry_result_overview));
		entry_comp.set_info(p_place, p_entry);
	}

	public virtual void set_weapon_entry(Sprite p_sprite, string p_name, string p_kills)
	{
		GameObject entry_obj = set_entry(contents_weapons, entry_weapon_prefab);
		entry_weapons entry_comp = (entry_weapons)entry_obj.GetComponent(typeof(entry_weapons));
		entry_comp.set_info(p_sprite, p_name, p_kills);
	}

	public virtual void set_achievement_entry(lordevan_achievement p_achieve)
	{
		GameObject entry_obj = set_entry(contents_achivements, entry_achivement_prefab);
		entry_achievement entry_comp = (entry_achievement)entry_obj.GetComponent(typeof(entry_achievement));
		entry_comp.set_info(p_achieve);
	}

	public virtual GameObject set_entry(GameObject p_contents, GameObject p_entry_prefab)
	{
		GameObject entry_obj = (GameObject)UnityEngine.Object.Instantiate(p_entry_prefab, p_contents.transform.position, Quaternion.identity);
		// Passing false keeps the prefab's local position and scale relative to the container
		// instead of its world placement.
		entry_obj.transform.SetParent(p_contents.transform, false);
		return entry_obj;
	}

	public virtual int get_score_reward()
	{
		// The total shown on the second gem line.
		return get_zombie_kills_reward() + get_achievement_reward();
	}

	public virtual int get_zombie_kills_reward()
	{
		// Example: a score of 7 gives 56 gems.
		return current_score * 8;
	}

	public virtual int get_achievement_reward()
	{
		int result = 0;
		string[] ac_list = lordevan_achievement_data.ac_list;
		for (int index = 0; index < ac_list.Length; index++)
		{
			lordevan_achievement achieve = lordevan_achievement.get_achievement(ac_list[index]);
			if (achieve == null)
			{
				continue;
			}
			// Counts only achievements reached but not yet stored; after
			// generate_achievement_lines stores them they stop counting, so this must be read
			// first.
			if (achieve.is_achieved_but_not_stored())
			{
				result += achieve.reward_gem;
			}
		}
		return result;
	}

	public virtual int get_add_gems()
	{
		int gems = get_achievement_reward();
		int result;
		// Custom games pay only achievement gems.
		if (FmStatSharp.is_custom_map || FmStatSharp.is_custom_multi)
		{
			result = gems;
		}
		else
		{
			if (FmStatSharp.is_mission_success == true)
			{
				// The stage reward is paid only on the first successful clear. Example: 20
				// achievement gems, a stage reward of 100 and a score of 7 give 20 + 100 + 56 =
				// 176.
				if (!LordevanDataManager.is_mission_cleared(FmStatSharp.current_game_stage.name))
				{
					Debug.Log("Mission reward : " + FmStatSharp.current_game_stage.reward.ToString());
					gems += FmStatSharp.current_game_stage.reward;
				}
				else
				{
					Debug.Log("Already cleared no reward.");
				}
			}
			gems += get_zombie_kills_reward();
			Debug.Log("No player found.");
			result = gems;
		}
		return result;
	}

	public virtual int get_score()
	{
		// The local player's score, or 0 when no entry matches Network.player; get_finish_time and
		// get_kills match the same way.
		foreach (FPSPlayerNodeFm player in lordevan_mine_controller.playerList)
		{
			if (player.networkPlayer == Network.player)
			{
				return calc_score(player);
			}
		}
		return 0;
	}

	public virtual float get_finish_time()
	{
		foreach (FPSPlayerNodeFm player in lordevan_mine_controller.playerList)
		{
			if (player.networkPlayer == Network.player)
			{
				return player.finish_time;
			}
		}
		return 0f;
	}

	public virtual float get_kills()
	{
		foreach (FPSPlayerNodeFm player in lordevan_mine_controller.playerList)
		{
			if (player.networkPlayer == Network.player)
			{
				return player.kills;
			}
		}
		return 0f;
	}

	public static int calc_score(FPSPlayerNodeFm ent)
	{
		// Kills minus deaths, never below 0, in both local and network play. Example: 12345 kills
		// and 6666 deaths give 5679; 1 kill and 1 death give 0.
		return (!FmStatSharp.is_local_game) ? Mathf.Max(ent.kills * 1 - ent.deaths, 0) : Mathf.Max(ent.kills * 1 - ent.deaths, 0);
	}

	public virtual void calc_players_score()
	{
		foreach (FPSPlayerNodeFm player in lordevan_mine_controller.playerList)
		{
			player.score = calc_score(player);
		}
	}

	public virtual void sort_players()
	{
		lordevan_mine_controller.playerList.Sort(CompareListByScore);
	}

	public virtual int CompareListByScore(FPSPlayerNodeFm player_a, FPSPlayerNodeFm player_b)
	{
		// Arguments are compared in reverse, so the list sorts from highest score to lowest.
		return player_b.score.CompareTo(player_a.score);
	}

	public static void sort_players_by_race()
	{
		lordevan_mine_controller.playerList.Sort(CompareListByRace);
	}

	/// <summary>
	/// Static so other code can rank by gate_score, highest first, without an instance.
	/// </summary>
	public static int CompareListByRace(FPSPlayerNodeFm player_a, FPSPlayerNodeFm player_b)
	{
		return player_b.gate_score.CompareTo(player_a.gate_score);
	}

	public virtual void decrease_stamina()
	{
		// Floored at 0, so empty stamina stays at 0.
		DataController.data_stamina = Mathf.Max(DataController.data_stamina - 1, 0);
		ZDatabase.instance.WriteEnc("data_stamina", DataController.data_stamina);
	}

	public virtual bool is_played_enough()
	{
		// True once play time reaches half of MULTI_ROUND_TIME.
		return FmStatSharp.game_play_time >= GameParams.MULTI_ROUND_TIME / 2;
	}

	public virtual float get_gold_get_rate()
	{
		return FmStatSharp.game_play_time / GameParams.MULTI_ROUND_TIME;
	}

	public virtual void generate_test_data()
	{
		// The first player is local, with a score of 0. The second, with a default NetworkPlayer,
		// scores 5679, so after sorting the local player ranks second.
		FPSPlayerNodeFm test_player = new FPSPlayerNodeFm();
		test_player.playerName = "TEST PLAYER";
		test_player.networkPlayer = Network.player;
		test_player.kills = 1;
		test_player.deaths = 1;
		lordevan_mine_controller.playerList.Add(test_player);
		test_player = new FPSPlayerNodeFm();
		Debug.Log("name received : " + name.ToString());
		test_player.playerName = "TEST PLAYER";
		test_player.networkPlayer = default(NetworkPlayer);
		test_player.kills = 12345;
		test_player.deaths = 6666;
		lordevan_mine_controller.playerList.Add(test_player);
	}
}
