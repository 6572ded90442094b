/*
 * Runs a map-editor menu. On start it scans the data folder and adds one list entry per user map
 * file, or a placeholder and the new-map tab when there are none. The selected entry's file name
 * is kept in current_file_name, which play, edit and delete check before acting. Field size and
 * base map choices go into static FmStatManager and FmStatSharp fields. Play, edit and create then
 * hand a stage and file name to LordevanGameMode and load the "loading" scene.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.UI;

[System.Serializable]
public class map_edit : MonoBehaviour {

	public bool is_popup_mode = false;

	public GameObject contents_map;
	public GameObject entry_map_prefab;
	public GameObject entry_no_map_prefab;
    
    /// <summary>
    /// Null or empty means no map is selected, and play, edit and delete show an error instead of
    /// acting.
    /// </summary>
    public string current_file_name;
    private entry_mapedit current_entry_comp;

	public UnityEngine.UI.InputField input_field_new_map;
	public GameObject dialog_delete_obj;
	public GameObject dialog_error_obj;
	public UnityEngine.UI.Toggle tab_toggle_new;	//toggle for swith to [new map] tab

	/// <summary>
	/// Upper bound for the width and height counters; the down methods fix the lower bound at 1.
	/// </summary>
	public int fld_width_max = 4;
	public int fld_height_max = 4;
	public UnityEngine.UI.Text fld_width_text;
	public UnityEngine.UI.Text fld_height_text;

	public GameObject base_map_select;
	public UnityEngine.UI.Text base_map_toggle_text;
	public UnityEngine.UI.Text base_map_name_text;
	private int current_base_stage_index = 0;

	public virtual void Start () {

		get_file_info(LordevanDataManager.get_file_name(""));//files=>generate map entries

		if(is_popup_mode)return;

		init_fld_size();
		init_base_map_option();
	}



	public virtual void init_fld_size(){

		// Defaults are 3 by 2. The labels are set to match because the up and down methods read
		// the current value back from them.
		FmStatManager.map_edit_chunk_wsize = 3;
		FmStatManager.map_edit_chunk_vsize = 2;
		fld_width_text.text = FmStatManager.map_edit_chunk_wsize.ToString();
		fld_height_text.text = FmStatManager.map_edit_chunk_vsize.ToString();
	}

	public virtual void fld_width_up(){

		// The label text is the counter's value, so it must hold a number. With the label at "3"
		// and fld_width_max 4, one press gives 4 and a second press changes nothing.
		int val = int.Parse(fld_width_text.text);
		if(val < fld_width_max){
			val ++;
			FmStatManager.map_edit_chunk_wsize = val;
			fld_width_text.text = val.ToString();
		}
	}

	public virtual void fld_width_down(){

		int val = int.Parse(fld_width_text.text);
		if(val > 1){
			val --;
			FmStatManager.map_edit_chunk_wsize = val;
			fld_width_text.text = val.ToString();
		}
	}

	public virtual void fld_height_up(){
		
		int val = int.Parse(fld_height_text.text);
		if(val < fld_height_max){
			val ++;
			FmStatManager.map_edit_chunk_vsize = val;
			fld_height_text.text = val.ToString();
		}
	}
	
	public virtual void fld_height_down(){
		
		int val = int.Parse(fld_height_text.text);
		if(val > 1){
			val --;
			FmStatManager.map_edit_chunk_vsize = val;
			fld_height_text.text = val.ToString();
		}
	}
	
	public virtual void init_base_map_option(){

		// Resets to the first base stage and to OFF. An empty edit_base_map_path means no base
		// map, so it is cleared after update_base_map_name has set it.
		current_base_stage_index = 0;
		update_base_map_name(current_base_stage_index);
		base_map_toggle_text.text = "OFF";
		FmStatSharp.edit_base_map_path = "";
		base_map_select.SetActive(false);
	}

	public virtual void update_base_map_name(int p_map_index){

		// Looks the stage up by the key stored at that index and stores its fm_file_name plus
		// ".fm" as the base map path.
		GameStage base_stage = GameParams.GetGameStage(GameParams.BASE_STAGES[p_map_index]);
		base_map_name_text.text = base_stage.show_name;
		if(base_stage != null)FmStatSharp.edit_base_map_path = base_stage.fm_file_name + ".fm";
	}

	/// <summary>
	/// The label text doubles as the on/off state, so any other text makes this toggle do nothing.
	/// Turning it on sets the path of the base stage shown.
	/// </summary>
	public virtual void toggle_base_map(){
		if(base_map_toggle_text.text == "ON"){
			base_map_toggle_text.text = "OFF";
			base_map_select.SetActive(false);
			FmStatSharp.edit_base_map_path = "";
		}else if(base_map_toggle_text.text == "OFF"){
			base_map_toggle_text.text = "ON";
			base_map_select.SetActive(true);
			update_base_map_name(current_base_stage_index);
		}
	}

	public virtual void base_map_next(){
		current_base_stage_index ++;
		// Wraps forward: from the last index back to 0.
		if(current_base_stage_index >= GameParams.BASE_STAGES.Length)current_base_stage_index = 0;
		update_base_map_name(current_base_stage_index);
	}

	public virtual void base_map_previous(){
		current_base_stage_index --;
		if(current_base_stage_index < 0)current_base_stage_index = GameParams.BASE_STAGES.Length-1;
		update_base_map_name(current_base_stage_index);
	}

	public virtual void OnHorizontalSizeChange(string cont_name){

		Debug.Log(cont_name);
		// The control name itself must be a number; int.Parse throws a FormatException otherwise.
		FmStatManager.map_edit_chunk_wsize = int.Parse(cont_name);
	}
	
	public virtual void OnVerticalSizeChange(string cont_name){

		Debug.Log(cont_name);
		FmStatManager.map_edit_chunk_vsize = int.Parse(cont_name);
	}

	public virtual void OnBaseMapChange(string cont_name){

		Debug.Log(cont_name);

		// The stage key is "base_" plus the control name; an unknown key leaves the current path
		// as it was.
		GameStage base_stage = GameParams.GetGameStage("base_" + cont_name);
		if(base_stage != null)FmStatSharp.edit_base_map_path = base_stage.fm_file_name + ".fm";
	}

	public virtual void OnBaseMapActivate(bool is_checked){

		Debug.Log("Base Map activate : " + is_checked.ToString());

		if(is_checked){

		}else{
			FmStatSharp.edit_base_map_path = "";
		}

	}

	//front end data register
	public virtual void set_adv_map_entry(string p_title, string p_file_name, string p_dir_name, string p_creation_time, string p_update_time){

		// Spawns an entry under the list contents and passes the file details to its entry_mapedit
		// component, which the prefab must carry.
		GameObject temp_entry_obj = set_entry(contents_map, entry_map_prefab);
		entry_mapedit temp_entry_comp = (entry_mapedit)temp_entry_obj.GetComponent(typeof(entry_mapedit));

		temp_entry_comp.set_info(p_title, p_file_name, p_dir_name, p_creation_time, p_update_time);

	}
	
	//front end obj generate
	public virtual GameObject set_entry(GameObject p_contents, GameObject p_entry_prefab){
		
		var entry = (GameObject)Instantiate(p_entry_prefab, p_contents.transform.position, Quaternion.identity);
		entry.transform.SetParent(p_contents.transform, false);
		return entry;
	}

    public virtual void get_file_info(string p_path) {


        DirectoryInfo dir = new DirectoryInfo(p_path);

        // Only the top level of the folder is read. Default map files are dropped, and other files
        // not ending in ".fm" are skipped before they are counted.
        FileInfo[] info = dir.GetFiles();
		int map_file_num = 0;//check for no file
        foreach (FileInfo f in info) {

			if( GameParams.is_def_map_file(f.Name) ){
				//discard
			}else{
	          	if (f.Name.EndsWith(".fm")) {
	              	// The file name serves as title, file and directory alike; both dates are
	              	// formatted as year/month/day.
	              	set_adv_map_entry(f.Name,
	                                f.Name, f.Name,
					 				f.CreationTime.ToString("yyyy/MM/dd"),
					 				f.LastWriteTime.ToString("yyyy/MM/dd")
	                                );
		 		}else{
					continue;
				}

				map_file_num ++;
			}
        }

		// Zero means no entry was added, so the placeholder entry and the new-map tab are shown
		// instead.
		if(map_file_num == 0){
			no_map_mode();
		}

    }

	//front end data register for no file
	public virtual void no_map_mode(){

		set_entry(contents_map, entry_no_map_prefab);
		tab_toggle_new.isOn = true;
	}

    public virtual void set_cur_adv_map_data(entry_mapedit p_comp) {

        current_entry_comp = p_comp;
        current_file_name = p_comp.header_file_name;
    }

    public virtual void play_current_map(){

        Debug.Log("play_current_map");
        if (current_file_name == null || current_file_name == "") {
			show_dialog_error("No map selected.");
        }else{
	        GameStage temp_stage = GameParams.GetGameStage("test");
	        // Uses mode 3 with the "test" stage and the selected file; edit_current_map passes the
	        // same arguments with mode 2.
	        LordevanGameMode.SetGemeMode(3, temp_stage, current_file_name);
	        Application.LoadLevel("loading");
        }
	}

    public virtual void edit_current_map(){

        Debug.Log("edit_current_map");
        if (current_file_name == null || current_file_name == "") {
           	show_dialog_error("No map selected.");
        }else{

	        GameStage temp_stage = GameParams.GetGameStage("test");
	        LordevanGameMode.SetGemeMode(2, temp_stage, current_file_name);
	        Application.LoadLevel("loading");
    	}
    }

	public virtual void create_new_map_and_play(){

        Debug.Log("play_current_map");
		if(!check_map_input())return;

        GameStage temp_stage = GameParams.GetGameStage("test");

		// A new map starts in mode 2, the same mode edit_current_map uses, with ".fm" appended to
		// the typed name.
		LordevanGameMode.SetGemeMode(2, temp_stage, input_field_new_map.text + ".fm");

        Application.LoadLevel("loading");
   	}

	public virtual bool check_map_input(){

		// Checks run in order: empty, characters, default map name, existing file. The pattern
		// allows only ASCII letters, digits and underscores, so "my map" or "map-1" is rejected.
		if(input_field_new_map.text == null || input_field_new_map.text == ""){
			show_dialog_error("Map name cannot be empty.");
			return false;
		}else if( !Regex.Match(input_field_new_map.text, "^[a-zA-Z0-9_]+$").Success ){
			show_dialog_error("Invalid map name.");
			return false;
		}else if( GameParams.is_def_map_file(input_field_new_map.text) ){
			show_dialog_error("Invalid map name.");
			return false;
		}else if( System.IO.File.Exists(LordevanDataManager.get_file_name(input_field_new_map.text + ".fm")) ){
			show_dialog_error("A map of this name already exists.");
			return false;
		}

		return true;
	}

	public virtual void push_delete_button(){
		
		if (current_file_name == null || current_file_name == "") {
			show_dialog_error("No map selected.");
		}else{
        	dialog_delete_obj.SetActive(true);
		}
	}

	public virtual void hide_dialog_delete(){
		dialog_delete_obj.SetActive(false);
	}

	public virtual void delete_map(){
		
        // Deletes the file, clears the selection and removes the list entry. Play, edit and delete
        // then report "No map selected." until another entry is chosen.
        System.IO.File.Delete(LordevanDataManager.get_file_name(current_file_name));
		current_file_name = "";
		Destroy(current_entry_comp.gameObject);

		hide_dialog_delete();
	}

	public virtual void show_dialog_error(string p_str){

		dialog_error_obj.SetActive(true);
		dialog_error_obj.SendMessage ("set_mes", p_str);
	}

	public virtual void hide_dialog_error(){
		dialog_error_obj.SetActive(false);
	}
	


}
