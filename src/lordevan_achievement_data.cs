/*
 * Holds the fixed definitions that lordevan_achievement.get_achievement searches by name; the
 * three zombie tiers share one counter and chain through prev_name, so with 5 kills zombie_100
 * counts as too high, because zombie_10 (target 10) is not yet reached.
 */
using System;
using UnityEngine;

// The achievement list: name, shown name, description, saved counter, type, weapon icon, target,
// reward in gems, the tier before it.
[Serializable]
public class lordevan_achievement_data
{
	/// <summary>
	/// Weapon tiers read weapon_kills_ plus the icon id, the key that store_weapon_kills adds each
	/// round's kills to, so an entry's data_key suffix and weapon_icon_id must agree.
	/// </summary>
	public static lordevan_achievement[] achievements = new lordevan_achievement[] {
		new lordevan_achievement("zombie_10", "ZOMBIE HUNTER I", "Kill 10 zombies.", "data_total_zombies", 1, 0, 10, 500, ""),
		new lordevan_achievement("zombie_100", "ZOMBIE HUNTER II", "Kill 100 zombies.", "data_total_zombies", 1, 0, 100, 2000, "zombie_10"),
		new lordevan_achievement("zombie_1000", "ZOMBIE HUNTER III", "Kill 1000 zombies.", "data_total_zombies", 1, 0, 1000, 10000, "zombie_100"),
		new lordevan_achievement("score_100", "SCORER", "Reach a total score of 100.", "data_total_score", 1, 0, 100, 1000, ""),
		new lordevan_achievement("shotgun_50", "SHOTGUN MASTER", "Kill 50 zombies with the shotgun.", "weapon_kills_107", 2, 107, 50, 1500, ""),
		new lordevan_achievement("machine_gun_50", "MACHINE GUN MASTER", "Kill 50 zombies with the machine gun.", "weapon_kills_108", 2, 108, 50, 1500, ""),
		new lordevan_achievement("sniper_rifle_50", "SNIPER MASTER", "Kill 50 zombies with the sniper rifle.", "weapon_kills_109", 2, 109, 50, 1500, "")
	};

	/// <summary>
	/// Lists the same names in the same order, written out separately rather than taken from
	/// achievements.
	/// </summary>
	public static string[] ac_list = new string[] { "zombie_10", "zombie_100", "zombie_1000", "score_100", "shotgun_50", "machine_gun_50", "sniper_rifle_50" };
}
