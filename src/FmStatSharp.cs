/*
 * Static state shared across scenes: the game mode, the current stage and map, player choices, and
 * the dedicated server's settings.
 */
using System;
using UnityEngine;

[Serializable]
public class FmStatSharp
{
	public static bool is_dedicated;

	public static bool is_local_game;

	public static string pre_scene_name = string.Empty;

	public static string after_player_name_scene = string.Empty;

	/// <summary>
	/// LordevanGameMode sets this true only for mode 2, and clears it for multiplayer.
	/// </summary>
	public static bool is_edit_mode;

	/// <summary>
	/// True for every local mode other than 1; a multiplayer classic stage sets it false.
	/// </summary>
	public static bool is_custom_map;

	public static bool is_custom_multi;

	public static GameStage current_game_stage;

	public static string current_stage_name = string.Empty;

	public static int stage_background_index;

	public static int zombie_preset;

	public static string edit_base_map_path = string.Empty;

	// 1: a single-field .fm level, 2: a multi-field .fhd map (set by MyField's loads).
	public static int world_type;

	public static int block_mode;

	public static bool is_block_shadow;

	/// <summary>
	/// Six entries, one for each body part, as GetSkinInd reads them.
	/// </summary>
	public static int[] player_skin_ind = new int[6];

	public static float basic_fov = 60f;

	/// <summary>
	/// Worked out once, when the class is first used: true only on Android and iPhone.
	/// </summary>
	public static bool isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

	public static bool is_player_no_move;

	public static bool is_force_disconnect;

	public static float game_play_time;

	public static bool is_mission_success;

	public static bool is_batch_mode;

	public static int server_port;

	public static string server_name = string.Empty;

	public static string server_password = string.Empty;

	public static int server_player_max;

	public static string custom_map_name = string.Empty;
}
