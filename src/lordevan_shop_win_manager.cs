/*
 * Switches the shop between its main view and the coin purchase window. It slides windows along
 * local x, toggles the main window's camera and shows or hides the uGUI top bar. show_coin_buy_win
 * and back_main_win set the same four things to opposite values, so each one undoes the other.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_shop_win_manager : MonoBehaviour {
	public GameObject coin_buy_win_obj;
	public GameObject main_win_obj;
	public GameObject weapon_win;
	public GameObject ugui_top_bar_obj;

	public virtual void Start () {
	
	}
	public virtual void Update () {
	}

	public virtual void show_coin_buy_win (){


		Vector3 temp_pos = this.coin_buy_win_obj.transform.localPosition;
		temp_pos.x = 0;
		this.coin_buy_win_obj.transform.localPosition = temp_pos;
		// Requires a Camera component on main_win_obj, because the camera property is used
		// directly.
		this.main_win_obj.camera.enabled = false;

		Vector3 temp_pos2 = this.weapon_win.transform.localPosition;
		// The weapon window goes to x 2000 here, and back_main_win restores it to 316.9256.
		temp_pos2.x = 2000;
		this.weapon_win.transform.localPosition = temp_pos2;

		this.ugui_top_bar_obj.SetActive ( false );
	}

	public virtual void back_main_win (){


		Vector3 temp_pos = this.coin_buy_win_obj.transform.localPosition;
		temp_pos.x = 2000;
		this.coin_buy_win_obj.transform.localPosition = temp_pos;
		this.main_win_obj.camera.enabled = true;

		Vector3 temp_pos2 = this.weapon_win.transform.localPosition;
		temp_pos2.x = 316.9256f;
		this.weapon_win.transform.localPosition = temp_pos2;

		this.ugui_top_bar_obj.SetActive ( true );
	}
}
