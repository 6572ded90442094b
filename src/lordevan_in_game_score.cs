/*
 * Builds a scoreboard under contents_overview from lordevan_mine_controller.playerList each time
 * the object is enabled, and destroys the rows when it is disabled. The first row is a place-0
 * entry given a null player. After it comes one row per player, numbered from 1 in list order.
 * refresh_score_lines rebuilds the board by clearing it and generating it again.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_in_game_score : MonoBehaviour {
	public GameObject contents_overview;
	public GameObject entry_overview_prefab;

	public virtual void Start () {
	}
	public virtual void Update () {
	}

	public virtual void OnEnable () {
		generate_score_lines ();
	}
	public virtual void OnDisable () {
		clear_score_lines ();
	}

	public virtual void refresh_score_lines () {
		clear_score_lines ();
		generate_score_lines ();
	}

	public virtual void clear_score_lines () {
		foreach ( Transform child in contents_overview.transform ) {
			Destroy ( child.gameObject );
		}
	}

	/// <summary>
	/// Returns the local player's place, matched by networkPlayer, or 0 if the local player is not
	/// listed. For example, with three players and the local one second in the list, it returns 2.
	/// </summary>
	public virtual int generate_score_lines () {
		set_overview_entry ( 0 , null);
		int this_place = 0;
		int place_num = 1;
		foreach( FPSPlayerNodeFm entry in lordevan_mine_controller.playerList ){
			set_overview_entry ( place_num , entry );
			if ( entry.networkPlayer == Network.player){
				this_place = place_num;
			}
			place_num ++;
		}
		return this_place;
	}

	public virtual void set_overview_entry ( int p_place , FPSPlayerNodeFm p_entry ){
		GameObject entry = set_entry ( contents_overview, entry_overview_prefab );
		entry_result_overview comp = (entry_result_overview)entry.GetComponent( typeof( entry_result_overview ) );
		comp.set_info ( p_place, p_entry);
	}

	/// <summary>
	/// Instantiates the prefab at the container's position, then parents it without keeping the
	/// world position, so the entry sits in the container's local space.
	/// </summary>
	public virtual GameObject set_entry ( GameObject p_contents ,  GameObject p_entry_prefab){
		GameObject entry = (GameObject) GameObject.Instantiate (p_entry_prefab, p_contents.transform.position, Quaternion.identity);
		entry.transform.SetParent ( p_contents.transform, false );
		return entry;
	}
}
