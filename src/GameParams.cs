/*
 * Holds the game's fixed tables (stages, mode names, shop weapons, player colors) and lookups that
 * search them by name, rank or id, giving null or an empty string when nothing matches.
 */
using System;
using UnityEngine;

[Serializable]
public class GameParams
{
	// The stage table: name, shown name, map file, game mode, background, reward, location on the
	// mission map, round time (s), zombies to kill, zombie preset.
	public static GameStage[] STAGES = new GameStage[] {
		new GameStage("1", "GREEN HILLS", "stage_hills", 0, 0, 1000, 1, 180, 0, 0),
		new GameStage("2", "OLD TOWN", "stage_town", 2, 1, 1500, 2, 0, 30, 1),
		new GameStage("3", "SATELLITE BASE", "stage_base", 1, 2, 2000, 3, 240, 0, 1),
		new GameStage("4", "DESERT ROAD", "stage_desert", 4, 3, 2500, 4, 0, 0, 2),
		new GameStage("5", "NIGHT TOWN", "stage_town", 0, 4, 3000, 5, 300, 0, 2),
		new GameStage("6", "FROZEN LAKE", "stage_lake", 2, 5, 3500, 6, 0, 60, 3),
		new GameStage("7", "WATCH TOWER", "stage_tower", 1, 1, 4000, 7, 300, 0, 3),
		new GameStage("8", "LAST CITY", "stage_city", 2, 4, 5000, 8, 0, 100, 4),
		new GameStage("classic_hills", "CLASSIC HILLS", "classic_hills", 3, 0, 0, 0, 300, 0, 0),
		new GameStage("classic_town", "CLASSIC TOWN", "classic_town", 5, 1, 0, 0, 300, 0, 0),
		new GameStage("classic_desert", "CLASSIC DESERT", "classic_desert", 3, 3, 0, 0, 300, 0, 0),
		new GameStage("base_flat", "FLAT LAND", "base_flat", 3, 0, 0, 0, 0, 0, 0),
		new GameStage("base_island", "ISLAND", "base_island", 3, 2, 0, 0, 0, 0, 0),
		new GameStage("base_town", "TOWN", "base_town", 3, 1, 0, 0, 0, 0, 0),
		new GameStage("test", "FREE PLAY", "test", 3, 0, 0, 0, 300, 0, 0)
	};

	/// <summary>
	/// The eight missions; their count caps the player rank that get_disp_missions_array uses.
	/// </summary>
	public static string[] GAME_STAGES = new string[] { "1", "2", "3", "4", "5", "6", "7", "8" };

	public static string[] CLLASIC_STAGES = new string[] { "classic_hills", "classic_town", "classic_desert" };

	public static string[] BASE_STAGES = new string[] { "base_flat", "base_island", "base_town" };

	/// <summary>
	/// Indexed by game mode: mode 2 is "ZOMBIE HUNT" and mode 5 is "TEAM BATTLE".
	/// </summary>
	public static string[] GAME_MODE_NAMES = new string[] { "SURVIVAL", "DEFENSE", "ZOMBIE HUNT", "FREE BATTLE", "RACING", "TEAM BATTLE" };

	// Whether the stage's mode plays against the round timer (set when a mission starts).
	public static bool ROUND_TIME_MODE;

	/// <summary>
	/// In seconds, as the round time of every multiplayer stage.
	/// </summary>
	public static float MULTI_ROUND_TIME = 300f;

	// The weapons sold in the store; each name is also its product id.
	public static ShopItem[] SHOP_ITEMS = new ShopItem[] {
		new ShopItem("weapon_shotgun", "SHOTGUN", 107),
		new ShopItem("weapon_machine_gun", "MACHINE GUN", 108),
		new ShopItem("weapon_sniper_rifle", "SNIPER RIFLE", 109),
		new ShopItem("weapon_rocket_launcher", "ROCKET LAUNCHER", 110),
		new ShopItem("weapon_flame_thrower", "FLAME THROWER", 116)
	};

	public static string[] WEAPON1_ITEMS = new string[] { "weapon_shotgun", "weapon_machine_gun", "weapon_sniper_rifle", "weapon_rocket_launcher", "weapon_flame_thrower" };

	public static Color[] PLAYER_COLORS = new Color[] {
		new Color(1f, 1f, 1f), new Color(1f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 1f), new Color(0.3f, 1f, 0.3f),
		new Color(1f, 1f, 0.3f), new Color(1f, 0.5f, 0f), new Color(0.8f, 0.3f, 1f), new Color(0.3f, 1f, 1f)
	};

	public static Color GetPlayerColor(int p_color_id)
	{
		// The id wraps around the eight colors: 9 % 8 = 1 gives (1, 0.3, 0.3). It must be zero or
		// more, since % keeps a negative sign.
		return PLAYER_COLORS[p_color_id % PLAYER_COLORS.Length];
	}

	// The player's chosen skin for each of the six body parts.
	public static int[] GetSkinInd()
	{
		// The keys are data_skin_0 to data_skin_5, and each one defaults to 0.
		int[] skins = new int[6];
		for (int i = 0; i < skins.Length; i++)
			skins[i] = DataController.road_int("data_skin_" + i.ToString(), 0);
		return skins;
	}

	public static GameStage GetGameStage(string p_name)
	{
		// A linear search that returns the first stage with that name; callers must handle null.
		foreach (GameStage stage in STAGES)
			if (stage.name == p_name) return stage;
		return null;
	}

	public static GameStage GetStageFromRank(int p_rank)
	{
		// Rank 3 gives the stage named "3", SATELLITE BASE; rank 9 or more gives null.
		return GetGameStage(p_rank.ToString());
	}

	public static string GetGameModeName(int p_mode)
	{
		// A mode outside 0 to 5 gives an empty string rather than throwing.
		if (p_mode < 0 || p_mode >= GAME_MODE_NAMES.Length) return string.Empty;
		return GAME_MODE_NAMES[p_mode];
	}

	public static bool GetRoundTimeMode(int p_mode)
	{
		// Only SURVIVAL (0) and DEFENSE (1) play against the round timer.
		return p_mode == 0 || p_mode == 1;
	}

	// The game's own map files, which the player's maps may not replace.
	public static bool is_def_map_file(string p_file_name)
	{
		foreach (GameStage stage in STAGES)
			if (p_file_name == stage.fm_file_name || p_file_name == stage.fm_file_name + ".fm") return true;
		return false;
	}

	public static ShopItem GetShopItem(string p_name)
	{
		foreach (ShopItem item in SHOP_ITEMS)
			if (item.name == p_name) return item;
		return null;
	}

	public static ShopItem GetWeaponFromIconId(int p_icon_id)
	{
		// Icon ids are 107 to 110 and 116; any other id gives null.
		foreach (ShopItem item in SHOP_ITEMS)
			if (item.icon_id == p_icon_id) return item;
		return null;
	}
}
