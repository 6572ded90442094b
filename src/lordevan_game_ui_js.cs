/*
 * HUD access point via static SP; disp_ammo_message spawns an ammo_message prefab at
 * bottom_mes_point, parents it there and fills it.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_game_ui_js : MonoBehaviour {

	[System.NonSerialized]
	public static lordevan_game_ui_js SP;
	public Transform bottom_mes_point;
	public GameObject prefab_ammo_message;
	
	public virtual void Awake () {
		// SP is set in Awake, so callers before then see null.
		SP = this;
	}
	
	public virtual void disp_ammo_message (int p_weapon_id, int p_ammo) {
		GameObject pick_mes_obj = (GameObject)Instantiate(prefab_ammo_message, bottom_mes_point.position, Quaternion.identity);
		pick_mes_obj.transform.parent = bottom_mes_point;
		ammo_message pick_mes = pick_mes_obj.GetComponent<ammo_message>();
		pick_mes.set_info(p_weapon_id, p_ammo);
	}
}
