using System;
using UnityEngine;

[Serializable]
public class LordevanGameMode
{
	// The game modes a multiplayer host can choose.
	public static int[] multi_game_modes = new int[] { 3, 5 };

	// p_mode 1 plays a stage on the game's own map or an adventure map, 2 edits the player's map file, 3 plays it.
	public static void SetGemeMode(int p_mode, GameStage p_stage)
	{
		SetGemeMode(p_mode, p_stage, p_stage.fm_file_name + ".fm");
	}

	public static void SetGemeMode(int p_mode, GameStage p_stage, string p_file_name)
	{
		FmStatSharp.is_local_game = true;
		FmStatSharp.is_edit_mode = p_mode == 2;
		FmStatSharp.is_custom_map = p_mode != 1;
		FmStatSharp.is_custom_multi = false;
		FmStatSharp.current_game_stage = p_stage;
		FmStatSharp.current_stage_name = p_stage.name;
		FmStatSharp.stage_background_index = p_stage.background_index;
		FmStatSharp.zombie_preset = p_stage.zombie_preset;
		FmStatManager.current_fm_file_path = p_file_name;
	}

	public static void SetMultiplayerGameMode(bool p_is_custom, int p_mode_index)
	{
		FmStatSharp.is_local_game = false;
		FmStatSharp.is_edit_mode = false;
		FmStatSharp.is_custom_multi = p_is_custom;
		FmStatSharp.current_game_stage = new GameStage("multi", get_multi_gmode_text(p_mode_index), "test", multi_game_modes[p_mode_index], 0, 0, 0, (int)GameParams.MULTI_ROUND_TIME, 0, 0);
		FmStatSharp.current_stage_name = FmStatSharp.current_game_stage.name;
		// A host of the game's own maps plays the chosen classic stage (a lobby's stage index is none of them).
		if (p_is_custom || MultiplayerMenu2.selected_map_index >= GameParams.CLLASIC_STAGES.Length) return;
		GameStage stage = GameParams.GetGameStage(GameParams.CLLASIC_STAGES[MultiplayerMenu2.selected_map_index]);
		FmStatManager.current_fm_file_path = stage.fm_file_name + ".fhd";
		FmStatSharp.is_custom_map = false;
		FmStatSharp.stage_background_index = stage.background_index;
	}

	public static string get_multi_gmode_text(int p_mode_index)
	{
		return GameParams.GetGameModeName(multi_game_modes[p_mode_index]);
	}
}
