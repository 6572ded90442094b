/*
 * Carries one shot between players: the owner, the weapon id, and the damage and hit point packed
 * into one float array by gene_param.
 */
using System;
using UnityEngine;

[Serializable]
public class BulletMes
{
	public NetworkPlayer owner;

	public int weapon_id;

	// [0] the damage, [1..3] the point hit.
	public float[] bullet_params;

	public BulletMes(NetworkPlayer p_owner, int p_weapon_id, float p_damage, Vector3 p_pos)
	{
		this.owner = p_owner;
		this.weapon_id = p_weapon_id;
		// For damage 25 at (1, 2, 3) the array is {25, 1, 2, 3}.
		this.bullet_params = BulletMes.gene_param(p_damage, p_pos);
	}

	public static float[] gene_param(float p_damage, Vector3 p_pos)
	{
		return new float[] { p_damage, p_pos.x, p_pos.y, p_pos.z };
	}
}
