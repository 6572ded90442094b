using System;
using UnityEngine;

// An achievement: the saved counter its data_key names reaching its target. A tier shows once the
// tier before it is achieved; its gems are paid when it is first stored.
[Serializable]
public class lordevan_achievement
{
	public string name;

	public string show_name;

	public string description;

	public string data_key;

	// 1: a total of the player's, 2: the kills of one weapon.
	public int achieve_type;

	public int weapon_icon_id;

	public int target;

	public int reward_gem;

	public string prev_name;

	public lordevan_achievement(string p_name, string p_show_name, string p_description, string p_data_key, int p_achieve_type, int p_weapon_icon_id, int p_target, int p_reward_gem, string p_prev_name)
	{
		this.name = p_name;
		this.show_name = p_show_name;
		this.description = p_description;
		this.data_key = p_data_key;
		this.achieve_type = p_achieve_type;
		this.weapon_icon_id = p_weapon_icon_id;
		this.target = p_target;
		this.reward_gem = p_reward_gem;
		this.prev_name = p_prev_name;
	}

	public static lordevan_achievement get_achievement(string p_name)
	{
		foreach (lordevan_achievement achieve in lordevan_achievement_data.achievements)
			if (achieve.name == p_name) return achieve;
		return null;
	}

	public virtual int get_value()
	{
		return DataController.road_int(this.data_key, 0);
	}

	public virtual bool check_achieved()
	{
		return this.get_value() >= this.target;
	}

	public virtual bool is_achieved_but_not_stored()
	{
		return this.check_achieved() && DataController.road_int("achieve_" + this.name, 0) == 0;
	}

	public virtual bool is_too_high()
	{
		lordevan_achievement prev = lordevan_achievement.get_achievement(this.prev_name);
		return prev != null && !prev.check_achieved();
	}

	// 1 when achieved this time (it is stored now), 2 while not achieved, 0 when stored before.
	public virtual int store_achieve()
	{
		if (this.is_achieved_but_not_stored())
		{
			ZDatabase.instance.WriteEnc("achieve_" + this.name, 1);
			return 1;
		}
		return this.check_achieved() ? 0 : 2;
	}

	public string progress_text
	{
		get { return Mathf.Min(this.get_value(), this.target).ToString() + " / " + this.target.ToString(); }
	}

	public float progress_rate
	{
		get { return Mathf.Min(1f, (float)this.get_value() / this.target); }
	}
}
