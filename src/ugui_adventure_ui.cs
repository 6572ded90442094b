/*
 * Adventure map browser. Start adds a map entry for each subfolder of the data directory that
 * holds a .fhd header file. If there are no subfolders, it adds a placeholder and turns on the
 * new-map tab instead. Choosing an entry stores its file and folder names, which play, delete and
 * the delete dialog then act on. New map names are checked before a map is created and played. All
 * errors go through one shared error dialog.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine.UI;

[System.Serializable]
public class ugui_adventure_ui : MonoBehaviour {
	public GameObject contents_map;
	public GameObject entry_map_prefab;
	public GameObject entry_no_map_prefab;

	private int sprite_num;
	public UnityScript.Lang.Array _sprite;
	public InputField input_field_new_map;
	private string current_file_name;
	private string current_dir_name;

	//map map entry delete
	private entry_adv_map current_entry_comp;

	public GameObject dialog_delete_obj;
	public GameObject dialog_error_obj;

	public Toggle tab_toggle_new;

	public virtual void Start () {
		get_file_info ( LordevanDataManager.get_file_name (string.Empty));
		_sprite = new UnityScript.Lang.Array(Resources.LoadAll("terrain_rep", typeof(Sprite)));
	}

	public virtual void set_adv_map_entry (
		string p_title
		, string p_file_name
		, string p_dir_name
		, string p_update_time )
	{
		GameObject entry = set_entry ( contents_map, entry_map_prefab );
		entry_adv_map comp = (entry_adv_map)entry.GetComponent( typeof( entry_adv_map ) );
		comp.set_info ( p_title
			, p_file_name 
			, p_dir_name
		,  p_update_time);
	}

	public virtual GameObject set_entry ( GameObject p_contents ,  GameObject p_entry_prefab){
		GameObject entry = (GameObject) GameObject.Instantiate (p_entry_prefab, p_contents.transform.position, Quaternion.identity);
		entry.transform.SetParent ( p_contents.transform, false );
		return entry;
	}

	public virtual void get_file_info (string p_path) {
		DirectoryInfo info = new DirectoryInfo (p_path);
		FileInfo[] files = info.GetFiles();
		DirectoryInfo[] adv_map_dirs = info.GetDirectories();

		string this_header_file_name = null;

		int count = 0;
		foreach( DirectoryInfo d in adv_map_dirs ) { 
			// The folder path is built by plain concatenation, so p_path must end with a path
			// separator.
			this_header_file_name = lordevan_file_util.get_ext_file_in_dir ( p_path + d.Name , ".fhd" );
			// Folders without a .fhd file get no entry, but they are still counted.
			if ( this_header_file_name != string.Empty)   set_adv_map_entry ( d.Name , this_header_file_name , d.Name , d.LastWriteTime.ToString("yyyy/MM/dd") );
			count ++;
		}

		// Because skipped folders are counted, the placeholder appears only when there are no
		// subfolders at all.
		if ( count == 0 )   no_map_mode();

	}

	public virtual void no_map_mode (){
		set_entry ( contents_map, entry_no_map_prefab);
		tab_toggle_new.isOn = true;
	}

	/// <summary>
	/// Stores the chosen entry together with its header file and folder. play_current_map,
	/// push_delete_button and delete_map all act on this stored selection.
	/// </summary>
	public virtual void set_cur_adv_map_data ( entry_adv_map p_comp ){
		current_entry_comp = p_comp;
		current_file_name = p_comp.header_file_name;
		current_dir_name = p_comp.dir_name;
	}

	public virtual void play_current_map (){
		Debug.Log ("play_current_map");

		// A null or empty file name means nothing is selected, and this includes the state left
		// after delete_map clears it.
		if ( current_file_name == null || current_file_name == string.Empty ){
			show_dialog_error ( "No map selected." );
			return;
		}
		// Starts mode 1 with the "test" stage and the selected header file, then loads the
		// "loading" scene.
		LordevanGameMode.SetGemeMode(1, GameParams.GetGameStage("test"), current_file_name);
		Application.LoadLevel ("loading");
	}

	public virtual void create_new_map_and_play (){
		Debug.Log ("play_current_map");

		if ( ! check_map_input() ) return;
		// The new map's file name is the typed name plus ".fhd". For example, "cave_1" becomes
		// "cave_1.fhd".
		LordevanGameMode.SetGemeMode(1, GameParams.GetGameStage("test"), input_field_new_map.text + ".fhd");
		Application.LoadLevel ("loading");
	}

	public virtual bool check_map_input (){
		if ( input_field_new_map.text == null || input_field_new_map.text == string.Empty ){
			show_dialog_error ( "Map name cannot be empty." );
			return false;
		}

		// Only ASCII letters, digits and underscores are accepted, so "cave_1" passes while "my
		// map" and "map-2" fail.
		if ( ! Regex.Match(input_field_new_map.text, @"^[a-zA-Z0-9_]+$").Success ){ 
			show_dialog_error ( "Invalid map name.");
			return false;
		}

		// The name is rejected when a directory already exists at the path LordevanDataManager
		// builds for it.
		DirectoryInfo dir_info = new DirectoryInfo ( LordevanDataManager.get_file_name (input_field_new_map.text) );
		if ( dir_info.Exists ){
			show_dialog_error ( "A map of this name already exists.");
			return false;
		} else {
			return true;
		}

	}

	public virtual void push_delete_button () {

		if ( current_file_name == null || current_file_name == string.Empty ){
			show_dialog_error ( "No map selected.");
			return;
		}
		dialog_delete_obj.SetActive (true);
	}

	public virtual void hide_dialog_delete (){
		dialog_delete_obj.SetActive (false);
	}

	public virtual void delete_map (){
		// Deletes the selected map folder recursively, then clears the file name so that later
		// play or delete requests report that no map is selected.
		Directory.Delete ( LordevanDataManager.get_file_name ( current_dir_name ) , true );
		current_file_name = string.Empty;
		// Removes the deleted map's row from the list.
		GameObject.Destroy ( current_entry_comp.gameObject );
		hide_dialog_delete ();
	}

	public virtual void show_dialog_error (string p_str){
		dialog_error_obj.SetActive (true);
		// The message reaches the dialog through SendMessage to its set_mes handler, sent after
		// the dialog has been activated.
		dialog_error_obj.SendMessage ( "set_mes" , p_str );
	}
	public virtual void hide_dialog_error (){
		dialog_error_obj.SetActive (false);
	}
}
