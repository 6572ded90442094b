/*
 * Adventure map list entry: set_info shows title, update time and the directory's screenshot, and
 * button_select highlights this entry and sends it to the _controller object as
 * set_cur_adv_map_data.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_adv_map : MonoBehaviour {

	public GameObject controller_obj;
	public Text title_obj;
	public GameObject highlight_obj;
	public RawImage screen_image;
	public string header_file_name;
	public string dir_name;
	public Text updated_time_text;
	
	public virtual void Start () {
		controller_obj = GameObject.Find("_controller");
	}
	
	public virtual void set_info (string p_title, string p_header_file, string p_dir_name, string p_update_time) {
		title_obj.text = p_title;
		header_file_name = p_header_file;
		dir_name = p_dir_name;
		updated_time_text.text = "UPDATED : " + p_update_time;
		var new_tex = new Texture2D(0,0);
		// Without a screenshot.png in the directory the method stops here and the RawImage keeps
		// its previous texture.
		if (!System.IO.File.Exists(LordevanDataManager.get_file_name(p_dir_name + "/screenshot.png"))) return;
		new_tex.LoadImage(lordevan_file_util.LoadBytes(LordevanDataManager.get_file_name(p_dir_name + "/screenshot.png")));
		screen_image.texture = new_tex;
	}
	
	public virtual void button_select () {
		// Goes first: the parent's unselect_all clears every sibling's highlight, this one's
		// included, before it is turned back on.
		transform.parent.gameObject.SendMessage("unselect_all");
		highlight_obj.SetActive(true);
		controller_obj.SendMessage("set_cur_adv_map_data", this);
	}
	
	public virtual void button_unselect () {
		highlight_obj.SetActive(false);
	}
}
