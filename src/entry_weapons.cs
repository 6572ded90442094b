/*
 * Weapon stats row: sets the icon and name, and shows the kill count after "KILLS ".
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_weapons : MonoBehaviour {

	public Image icon_obj;
	public Text name_obj;
	public Text kills_obj;
	
	public virtual void set_info (Sprite p_sprite, string p_key, string p_data) {
		icon_obj.sprite = p_sprite;
		name_obj.text = p_key;
		kills_obj.text = "KILLS " + p_data;
	}
}
