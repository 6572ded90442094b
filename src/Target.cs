using System;
using UnityEngine;

[Serializable]
public class Target : MonoBehaviour
{
	public string TargetName = string.Empty;

	// The name shown over the target, with the last damage taken when there is one.
	public string label_text = string.Empty;

	public virtual void Redraw(int p_damage)
	{
		this.label_text = p_damage < 0 ? this.TargetName : this.TargetName + " -" + p_damage.ToString();
	}
}
