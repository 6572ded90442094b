/*
 * Map-edit file entry: set_info shows the name without .fm, the update time and a saved
 * screenshot, and button_select highlights it and hands it to the MenuController object.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_mapedit : MonoBehaviour {

	public GameObject controller_obj;
	public Text title_obj;
	public GameObject highlight_obj;
	public RawImage screen_image;
	public string header_file_name;
	public string dir_name;
	public Text created_time_text;
	public Text updated_time_text;
	
	public virtual void Start () {
		controller_obj = GameObject.Find("MenuController");
	}
	
	public virtual void set_info (string p_title, string p_header_file, string p_dir_name, string p_creation_time, string p_update_time) {
		// Replace drops every ".fm", not only a suffix, so "a.fm.fm" becomes "a".
		title_obj.text = p_title.Replace(".fm", "");
		header_file_name = p_header_file;
		dir_name = p_dir_name;
		// p_creation_time is not shown; the created label is emptied.
		created_time_text.text = "";
		updated_time_text.text = "UPDATED : " + p_update_time;
		var new_tex = new Texture2D(0,0);
		// With no screenshot.png in the directory, set_info ends here and the image keeps its
		// existing texture.
		if (!System.IO.File.Exists(LordevanDataManager.get_file_name(p_dir_name + "/screenshot.png"))) return;
		new_tex.LoadImage(lordevan_file_util.LoadBytes(LordevanDataManager.get_file_name(p_dir_name + "/screenshot.png")));
		screen_image.texture = new_tex;
	}
	
	public virtual void button_select () {
		// Clearing siblings through the parent runs before the highlight, so this entry's
		// highlight is the one left on.
		transform.parent.gameObject.SendMessage("unselect_all");
		highlight_obj.SetActive(true);
		controller_obj.SendMessage("set_cur_adv_map_data", this);
	}
	
	public virtual void button_unselect () {
		highlight_obj.SetActive(false);
	}
}
