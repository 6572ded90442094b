/*
 * Builds the stats screen once in Start: six overview rows from rank and saved totals, one weapon
 * row per WEAPON1_ITEMS entry with icon and kill count, and one row per listed achievement not
 * rejected by is_too_high. set_entry creates each row under its content object, and the matching
 * set_*_entry passes the data to that row's set_info.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_stats_ui : MonoBehaviour {

	public GameObject contents_overview;
	public GameObject contents_weapons;
	public GameObject contents_achivements;
	public GameObject entry_overview_prefab;
	public GameObject entry_weapon_prefab;
	public GameObject entry_achivement_prefab;
	private int sprite_num;
	public UnityScript.Lang.Array _sprite;
	
	public virtual void Start () {
		// All sprites under the terrain_rep resource path; weapon icons are picked from this list
		// by index.
		_sprite = Resources.LoadAll("terrain_rep", typeof(Sprite));
		set_overview_entry("RANK", LordevanDataManager.player_rank.ToString());
		set_overview_entry("TOTAL ZOMBIE KILLS", DataController.road_int("data_total_zombies", 0).ToString());
		set_overview_entry("BEST SCORE", DataController.road_int("data_best_score", 0).ToString());
		set_overview_entry("TOTAL SCORE", DataController.road_int("data_total_score", 0).ToString());
		set_overview_entry("BEST TEAM SCORE", DataController.road_int("data_best_team_score", 0).ToString());
		set_overview_entry("TOTAL TEAM SCORE", DataController.road_int("data_total_team_score", 0).ToString());
		foreach (string weapon in GameParams.WEAPON1_ITEMS) {
			ShopItem item = GameParams.GetShopItem(weapon);
			// select_uv must come first, since it sets the uv_textures slot 2 read as the sprite
			// index below.
			ChunkMaker.select_uv((short)item.icon_id);
			// Kills are stored per icon id, so icon_id 5 reads weapon_kills_5.
			int kills = DataController.road_int("weapon_kills_" + item.icon_id.ToString(), 0);
			set_weapon_entry((Sprite)_sprite[ChunkMaker.uv_textures[2]], item.show_name, kills.ToString());
		}
		foreach (string key in lordevan_achievement_data.ac_list) {
			lordevan_achievement achieve = lordevan_achievement.get_achievement(key);
			// Achievements for which is_too_high returns true get no row.
			if (!achieve.is_too_high()) set_achievement_entry(achieve);
		}
	}
	
	public virtual void set_overview_entry (string p_key, string p_data) {
		GameObject entry_info = set_entry(contents_overview, entry_overview_prefab);
		entry_overview entry_comp = entry_info.GetComponent<entry_overview>();
		entry_comp.set_info(p_key, p_data);
	}
	
	public virtual void set_weapon_entry (Sprite p_sprite, string p_name, string p_kills) {
		GameObject entry_weapon = set_entry(contents_weapons, entry_weapon_prefab);
		entry_weapons entry_comp = entry_weapon.GetComponent<entry_weapons>();
		entry_comp.set_info(p_sprite, p_name, p_kills);
	}

	public virtual void set_achievement_entry (lordevan_achievement p_achieve) {
		GameObject entry_achieve = set_entry(contents_achivements, entry_achivement_prefab);
		entry_achievement entry_comp = entry_achieve.GetComponent<entry_achievement>();
		entry_comp.set_info(p_achieve);
	}
	
	public virtual GameObject set_entry (GameObject p_contents, GameObject p_entry_prefab) {
		GameObject entry_info = (GameObject)Instantiate(p_entry_prefab, p_contents.transform.position, Quaternion.identity);
		// False for worldPositionStays keeps the prefab's local layout instead of the world
		// position it was spawned at.
		entry_info.transform.SetParent(p_contents.transform, false);
		return entry_info;
	}
}
