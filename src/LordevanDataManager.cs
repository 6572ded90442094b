using System;
using UnityEngine;

[Serializable]
public class LordevanDataManager
{
	public static int data_total_gems;

	// One rank for each mission cleared, starting at 1.
	public static int player_rank
	{
		get
		{
			int rank = 1;
			foreach (string stage in GameParams.GAME_STAGES)
				if (is_mission_cleared(stage)) rank++;
			return rank;
		}
	}

	public static bool is_mission_cleared(string p_stage_name)
	{
		return DataController.road_int("mission_cleared_" + p_stage_name, 0) == 1;
	}

	// True only when the mission is cleared for the first time.
	public static bool save_mission_cleared(string p_stage_name)
	{
		if (is_mission_cleared(p_stage_name)) return false;
		ZDatabase.instance.WriteEnc("mission_cleared_" + p_stage_name, 1);
		return true;
	}

	// The ranks of the missions the map shows: the player's rank and up to p_num - 1 before it.
	public static int[] get_disp_missions_array(int p_num)
	{
		int rank = Mathf.Min(player_rank, GameParams.GAME_STAGES.Length);
		int first = Mathf.Max(1, rank - p_num + 1);
		int[] ranks = new int[rank - first + 1];
		for (int i = 0; i < ranks.Length; i++) ranks[i] = first + i;
		return ranks;
	}

	public static string get_file_name(string p_name)
	{
		return get_file_name(p_name, false);
	}

	// true: the game's shipped base data; false: the player's own files.
	public static string get_file_name(string p_name, bool p_is_base)
	{
		string folder = p_is_base ? Application.streamingAssetsPath : Application.persistentDataPath;
		return folder + "/" + p_name;
	}
}
