using System;
using UnityEngine;

// The HUD indicator of a character: its name, level and health, shown while it has the focus.
[Serializable]
public class Target : MonoBehaviour
{
	public string TargetName = string.Empty;

	public string target_level_text = string.Empty;

	public float target_health = 1f;

	public bool is_focused;

	public string label_text = string.Empty;

	public virtual void set_focus()
	{
		this.is_focused = true;
		this.Redraw(-1);
	}

	public virtual void no_focus()
	{
		this.is_focused = false;
	}

	public virtual void clear_indicators()
	{
		this.is_focused = false;
		this.label_text = string.Empty;
	}

	public virtual void OnObjectMessage(TargetMessage p_message)
	{
		this.target_health = p_message.max_health > 0 ? (float)p_message.health / p_message.max_health : 0f;
		this.Redraw(-1);
	}

	// The name and level, with the damage just taken when there is one.
	public virtual void Redraw(int p_damage)
	{
		this.label_text = (this.target_level_text + " " + this.TargetName).Trim() + (p_damage < 0 ? string.Empty : " -" + p_damage.ToString());
	}
}
