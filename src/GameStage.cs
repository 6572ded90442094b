/*
 * One stage's fixed settings, filled in by the constructor in the order of the GameParams table,
 * with the sprite path worked out from the name.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStage
{
	public string name;

	public string show_name;

	public string fm_file_name;

	public string sprite;

	public int game_mode;

	public int background_index;

	public int reward;

	public int location_id;

	/// <summary>
	/// In seconds; the table leaves it 0 for stages without a round limit.
	/// </summary>
	public int round_time;

	public int kill_zombies;

	public int zombie_preset;

	public GameStage(string p_name, string p_show_name, string p_fm_file_name, int p_game_mode, int p_background_index, int p_reward, int p_location_id, int p_round_time, int p_kill_zombies, int p_zombie_preset)
	{
		this.name = p_name;
		this.show_name = p_show_name;
		this.fm_file_name = p_fm_file_name;
		// For example, "classic_hills" gives "stages/classic_hills".
		this.sprite = "stages/" + p_name;
		this.game_mode = p_game_mode;
		this.background_index = p_background_index;
		this.reward = p_reward;
		this.location_id = p_location_id;
		this.round_time = p_round_time;
		this.kill_zombies = p_kill_zombies;
		this.zombie_preset = p_zombie_preset;
	}
}
