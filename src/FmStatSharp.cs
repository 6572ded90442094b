using System;
using UnityEngine;

[Serializable]
public class FmStatSharp
{
	public static bool is_dedicated;

	public static bool is_local_game;

	public static string pre_scene_name = string.Empty;

	public static string after_player_name_scene = string.Empty;
}
