/*
 * Reads the saved settings and totals from PlayerPrefs into static fields and hands some of them
 * on to other classes, so load_all_data must run before anything reads those copies.
 */
using System;
using UnityEngine;

[Serializable]
public class DataController
{
	public static int data_stamina;

	public static int data_total_zombies;

	public static int data_total_score;

	public static int data_best_score;

	public static int data_control;

	public static int data_sound;

	public static int data_block_shadow;

	public static void load_all_data()
	{
		// The defaults apply when a key was never saved: 10 stamina, zero totals, and 1 for
		// control, sound and block shadow.
		data_stamina = road_int("data_stamina", 10);
		data_total_zombies = road_int("data_total_zombies", 0);
		data_total_score = road_int("data_total_score", 0);
		data_best_score = road_int("data_best_score", 0);
		data_control = road_int("data_control", 1);
		data_sound = road_int("data_sound", 1);
		data_block_shadow = road_int("data_block_shadow", 1);
		// Only the value 1 turns block shadows on; 0 or any other saved number turns them off.
		FmStatSharp.is_block_shadow = data_block_shadow == 1;
		LordevanDataManager.data_total_gems = road_int("data_total_gems", 0);
		MobileMove.data_control = data_control;
		// Called last, after MobileMove has the control setting.
		hf_setting_contoller.load_button_setting();
	}

	public static int road_int(string p_key, int p_default)
	{
		return PlayerPrefs.GetInt(p_key, p_default);
	}

	public static float road_float(string p_key, float p_default)
	{
		return PlayerPrefs.GetFloat(p_key, p_default);
	}

	public static string road_string(string p_key)
	{
		// A missing key gives an empty string.
		return road_string(p_key, string.Empty);
	}

	public static string road_string(string p_key, string p_default)
	{
		return PlayerPrefs.GetString(p_key, p_default);
	}
}
