/*
 * Carries a kill: the player who made it and the weapon id it was made with.
 */
using System;
using UnityEngine;

[Serializable]
public class KillMes
{
	public NetworkPlayer killer;

	public int weapon_id;

	public KillMes(NetworkPlayer p_killer, int p_weapon_id)
	{
		this.killer = p_killer;
		this.weapon_id = p_weapon_id;
	}
}
