/*
 * Fills one achievement row: title, description, gem reward, progress text, and a bar filled by
 * progress_rate.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_achievement : MonoBehaviour {

	public Image bg_obj;
	public Color achieve_color;
	public Text title_obj;
	public Text description_obj;
	public Text reward_obj;
	public Text proggress_obj;
	public Image proggress_bar;
	
	public virtual void set_info (lordevan_achievement p_achieve) {
		// Achieved entries get achieve_color; others keep the background color they already have.
		if (p_achieve.check_achieved()) bg_obj.color = achieve_color;
		title_obj.text = p_achieve.show_name;
		description_obj.text = p_achieve.description;
		reward_obj.text = p_achieve.reward_gem.ToString();
		proggress_obj.text = p_achieve.progress_text;
		proggress_bar.fillAmount = p_achieve.progress_rate;
	}
}
