/*
 * Map icon for a single mission. set_mission_icon_info fills the rank and mode labels from the
 * stage that GameParams returns for a rank. mission_selected asks the lordevan_menu_map singleton
 * to open the popup for that rank.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_mission_point : MonoBehaviour {
	public int mission_rank;
	public GameObject label_rank_obj;
	public GameObject label_mode_obj;
	UILabel label_rank_comp;
	UILabel label_mode_comp;

	public GameStage mission_stage;

	public virtual void Start () {
	}
	public virtual void set_comps () {
		// The labels are looked up lazily, so filling them works before Start has run.
		if ( label_rank_comp == null ) label_rank_comp = (UILabel)label_rank_obj.GetComponent(typeof(UILabel));
		if ( label_mode_comp == null ) label_mode_comp = (UILabel)label_mode_obj.GetComponent(typeof(UILabel));
	}

	public virtual void Update () {
	}

	public virtual void mission_selected () {
		Debug.Log ("mission selected");
		lordevan_menu_map.SP.open_mission_pop ( mission_rank );
	}

	public virtual void set_mission_icon_info ( int p_rank ) {
		// Ranks above the number of stages leave the icon unchanged.
		if ( p_rank > GameParams.GAME_STAGES.Length ) return;
		set_comps ();
		mission_stage = GameParams.GetStageFromRank ( p_rank );
		// The rank comes from parsing the stage name. A name that is not an integer makes
		// int.Parse throw.
		mission_rank = int.Parse (mission_stage.name);
		label_rank_comp.text = "Rank " + mission_stage.name ;
		label_mode_comp.text = GameParams.GetGameModeName ( mission_stage.game_mode );
	}
}
