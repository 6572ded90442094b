/*
 * Mission popup. set_mission_info loads a stage by rank and fills in its title, image and
 * description. goto_stage checks stamina, stores the stage and its round-time settings in static
 * game state, waits briefly and then loads the "loading" scene. cancel_mission only deactivates
 * the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class lordevan_mission_pop : MonoBehaviour {

	public GameObject label_title_obj;
	public Image sprite_stage_image;
	public GameObject label_description_obj;
	UILabel label_title_comp;
	UILabel label_description_comp;

	int mission_rank;
	GameStage mission_stage;

	public virtual void Awake () {
		Debug.Log ("start mission pop");
		set_comps ();
	}

	public virtual void set_comps () {
		Debug.Log ("set_comps");
		if ( label_title_comp == null ) label_title_comp = (UILabel)label_title_obj.GetComponent(typeof(UILabel));
		if ( label_description_comp == null ) label_description_comp = (UILabel)label_description_obj.GetComponent(typeof(UILabel));
	}
	public virtual void Update () {
	}

	public virtual void set_mission_info ( int p_rank ) {
		// set_comps is called again here so the labels are resolved even if this runs before
		// Awake.
		set_comps ();
		mission_stage = GameParams.GetStageFromRank ( p_rank );
		mission_rank = int.Parse (mission_stage.name);
		// The sprite is loaded from a Resources path stored on the stage. If no asset is found at
		// that path, Resources.Load returns null.
		sprite_stage_image.sprite = (Sprite)Resources.Load(mission_stage.sprite, typeof(Sprite));

		Debug.Log( label_title_comp );
		label_title_comp.text = "Rank " + mission_stage.name + " / " + GameParams.GetGameModeName ( mission_stage.game_mode );
		label_description_comp.text = "Mode : " + GameParams.GetGameModeName ( mission_stage.game_mode );

		// Modes 0 and 1 add the formatted round time. Mode 2 adds a "-" time and the zombie kill
		// count. Modes 3 to 5 add only a "-" time. Any other mode shows just the mode line.
		if ( mission_stage.game_mode == 0 ){
			label_description_comp.text += "\n";
			label_description_comp.text += "Time : "+ lordevan_mine_controller.get_time_text (mission_stage.round_time);
		} else if ( mission_stage.game_mode == 1 ){
			label_description_comp.text += "\n";
			label_description_comp.text += "Time : "+ lordevan_mine_controller.get_time_text (mission_stage.round_time);
		} else if ( mission_stage.game_mode == 2 ){
			label_description_comp.text += "\n";
			label_description_comp.text += "Time : "+ "-";
			label_description_comp.text += "\n";
			label_description_comp.text += "Zombies : "+ mission_stage.kill_zombies;
		} else if ( mission_stage.game_mode == 3 ){
			label_description_comp.text += "\n";
			label_description_comp.text += "Time : "+ "-";
		} else if ( mission_stage.game_mode == 4 ){
			label_description_comp.text += "\n";
			label_description_comp.text += "Time : "+ "-";
		} else if ( mission_stage.game_mode == 5 ){
			label_description_comp.text += "\n";
			label_description_comp.text += "Time : "+ "-";
		}
	}



	public virtual IEnumerator goto_stage () {
		Debug.Log ("goto_stage");
		hf_menu_controller menu = (hf_menu_controller)FindObjectOfType(typeof(hf_menu_controller));
		// If stamina is short, this hands off to the menu's buy-stamina coroutine and ends without
		// touching any game state.
		if ( !menu.check_stamina () ) {
			menu.StartCoroutine ( menu.goto_buy_stamina () );
			yield break;
		}
		LordevanGameMode.SetGemeMode ( 1 , mission_stage );
		// The round time mode is derived from the stage's game mode, and the round time is copied.
		// Both go into static fields, which persist through the level load below.
		GameParams.ROUND_TIME_MODE = GameParams.GetRoundTimeMode ( mission_stage.game_mode );
		GameParams.MULTI_ROUND_TIME = mission_stage.round_time;

		yield return new WaitForSeconds (0.4f);
		Application.LoadLevel ("loading");
	}
		
	public virtual void cancel_mission () {
		Debug.Log ("Cancel_mission");
		gameObject.SetActive ( false );
	}
}
