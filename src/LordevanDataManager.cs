using System;
using UnityEngine;

[Serializable]
public class LordevanDataManager
{
	public static int data_total_gems;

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
