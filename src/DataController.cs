using System;
using UnityEngine;

[Serializable]
public class DataController
{
	public static int data_sound;

	public static int data_stamina;

	public static void load_all_data()
	{
		data_sound = road_int("data_sound", 1);
		data_stamina = road_int("data_stamina", 10);
	}

	public static int road_int(string p_key, int p_default)
	{
		return PlayerPrefs.GetInt(p_key, p_default);
	}

	public static string road_string(string p_key)
	{
		return PlayerPrefs.GetString(p_key, string.Empty);
	}
}
