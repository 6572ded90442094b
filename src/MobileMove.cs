/*
 * Static values shared across the game: a data_control number, an arrow size, scale, v and h
 * values for the gun, jump and aim buttons, and an aim switch.
 */
using System;
using UnityEngine;

[Serializable]
public class MobileMove
{
	public static int data_control;

	public static float arrow_size;

	public static float gun_button_scale;

	public static float gun_button_v;

	public static float gun_button_h;

	public static float jump_button_scale;

	public static float jump_button_v;

	public static float jump_button_h;

	public static float aim_button_scale;

	public static float aim_button_v;

	public static float aim_button_h;

	public static bool is_aim_enable;
}
