/*
 * Carries health, maximum health and level; Target.OnObjectMessage turns the two health values
 * into a ratio.
 */
using System;

[Serializable]
public class TargetMessage
{
	public int health;

	public int max_health;

	public int level;

	public TargetMessage(int p_health, int p_max_health, int p_level)
	{
		this.health = p_health;
		this.max_health = p_max_health;
		this.level = p_level;
	}
}
