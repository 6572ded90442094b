/*
 * Server list row built from a MyHostData: set_info writes title, map and mode, player count, a
 * dedicated flag and a ping placeholder, and tints the row red unless multi_version is 2. Update
 * swaps the placeholder for the real ping once it is positive, and button_select highlights the
 * row and sends it to MenuController as set_cur_server_data.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_multiplay_server : MonoBehaviour {

	public GameObject controller_obj;
	public Text title_obj;
	public GameObject highlight_obj;
	public Text map_text;
	public Text players_text;
	public Text dedicated_text;
	public Text ping_text;
	public Image bg_image;
	public MyHostData host_data;
	
	public virtual void Start () {
		controller_obj = GameObject.Find("MenuController");
	}
	
	public virtual void Update () {
		// Checks for the placeholder, so the ping is written once and not refreshed later.
		if (ping_text && ping_text.text == "--ms" && host_data.ping_time > 0) ping_text.text = host_data.ping_time + "ms";
	}
	
	public virtual void set_info (MyHostData p_host) {
		host_data = p_host;
		if (p_host.passwordProtected) title_obj.text = "[PW]" + p_host.title;
		else title_obj.text = p_host.title;
		// Index -1, or one at or past the classic stage count, reads CUSTOM; otherwise that
		// stage's show_name is used.
		if (p_host.map_index == -1 || p_host.map_index >= GameParams.CLLASIC_STAGES.Length) map_text.text = "CUSTOM";
		else {
			GameStage host_stage = GameParams.GetGameStage(GameParams.CLLASIC_STAGES[p_host.map_index]);
			map_text.text = host_stage.show_name;
		}
		// Result looks like stage name, " / ", mode name, then a version note that is empty for
		// version 2.
		map_text.text += " / " + GameParams.GetGameModeName(p_host.game_mode) + get_ver_text(p_host.multi_version);
		players_text.text = p_host.connectedPlayers + "/" + p_host.maxPlayers;
		if (p_host.isDedicated) dedicated_text.text = "D";
		else dedicated_text.text = "";
		ping_text.text = "--ms";
		if (p_host.multi_version != 2) bg_image.color = Color.red;
	}
	
	/// <summary>
	/// Version 2 adds no note; lower versions get a yellow older-server note, higher ones a yellow
	/// update note, via rich-text color tags.
	/// </summary>
	public static string get_ver_text (int p_ver) {
		if (p_ver == 2) return "";
		else if (p_ver < 2) return "  <color=yellow>(Older version server)</color>";
		else if (p_ver > 2) return "  <color=yellow>(Newer version server, you'll need to update.)</color>";
		return "";
	}
	
	public virtual void button_select () {
		transform.parent.gameObject.SendMessage("unselect_all");
		highlight_obj.SetActive(true);
		controller_obj.SendMessage("set_cur_server_data", this);
	}
	
	public virtual void button_unselect () {
		highlight_obj.SetActive(false);
	}
}
