/*
 * One result table row from a player's kills, deaths and score, with the local player's row
 * highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_result_overview : MonoBehaviour {

	public Image bg_obj;
	public Color header_color;
	public Text place_obj;
	public Text name_obj;
	public Text kills_obj;
	public Text death_obj;
	public Text score_obj;
	public GameObject bg_highlight_obj;
	
	public virtual void set_info (int p_place, FPSPlayerNodeFm p_entry) {
		// Place 0 is the header row: header color and column titles instead of player data.
		if (p_place == 0) {
			bg_obj.color = header_color;
			place_obj.text = "P";
			name_obj.text = "NAME";
			kills_obj.text = "KILLS";
			death_obj.text = "DEATHS";
			score_obj.text = "SCORE";
		} else {
			place_obj.text = p_place.ToString();
			name_obj.text = p_entry.playerName;
			kills_obj.text = p_entry.kills.ToString();
			death_obj.text = p_entry.deaths.ToString();
			score_obj.text = p_entry.score.ToString();
		}
		// The null check lets the header be built without a player.
		if (p_entry != null && Network.player == p_entry.networkPlayer) bg_highlight_obj.SetActive(true);
	}
}
