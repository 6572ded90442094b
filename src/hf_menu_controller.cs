/*
 * Moves between menu scenes. Most moves are coroutines that send play_se_scene_change to this
 * object, wait briefly, then load a scene. Lobby and multiplayer moves first destroy leftover
 * persistent objects and route through menu_player_name when no real name is stored, recording the
 * scene to continue to. Store, stats, settings and stamina moves save the current scene in
 * FmStatSharp.pre_scene_name so the back methods return there, falling back to menu_home when it
 * is empty.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class hf_menu_controller : MonoBehaviour
{
	
	private string playerName;
	
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		// Read once at Start, so the lobby and multiplayer checks use the name stored at scene
		// load.
		this.playerName = DataController.road_string("PlayerName");
	}

	public virtual void Update()
	{
	}
	
	public virtual IEnumerator goto_menu_home()
	{
		// Ignored while the file browser exists and is enabled.
		if (UniFileBrowser.use && UniFileBrowser.use.enabled) {
			yield break;
		}
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);		
		
		// When connected, a hosting server unregisters its host first, then the peer disconnects
		// before the scene change.
		if (Network.peerType != NetworkPeerType.Disconnected) {
			if (Network.isServer) {
				MultiplayerFunctions.SP.UnregisterHost();
			}
			Network.Disconnect();
		}
		
		// Short pause so the disconnect and the sound start before the load.
		yield return new WaitForSeconds(0.1f);
		
		// Dedicated mode returns to its own menu scene.
		if (FmStatSharp.is_dedicated) {
			Application.LoadLevel("menu_dedicated_server");
		}
		else {			
			Application.LoadLevel("menu_home");			
		}
	}
	
	public virtual IEnumerator goto_menu_lobby()
	{
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);
		this.gameObject.SendMessage("play_home_all_out", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);
		
		// Objects named Multiplayer_persistent and Persistent may remain from earlier scenes; they
		// are removed before a fresh lobby.
		GameObject mul_per_obj = GameObject.Find("Multiplayer_persistent");
		if (mul_per_obj) {
			Destroy(mul_per_obj);
		}
		
		mul_per_obj = GameObject.Find("Persistent");
		if (mul_per_obj) {
			Destroy(mul_per_obj);
		}
		
		// An empty or default "Player" name goes to menu_player_name, which then loads
		// after_player_name_scene.
		if ((this.playerName == string.Empty) || (this.playerName == "Player")) {
			FmStatSharp.after_player_name_scene = "menu_lobby";
			Application.LoadLevel("menu_player_name");
		} else {		
			Application.LoadLevel("menu_lobby");
		}
	}
	
	public virtual IEnumerator goto_menu_stage_select()
	{
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("menu_map");
	}
	
	public virtual IEnumerator goto_menu_dead_survival_mode()
	{
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("menu_stage_select");
	}	
	
	public virtual IEnumerator goto_menu_adventure()
	{
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("ugui_adventure");		
	}
	
	public virtual IEnumerator goto_menu_mapedit()
	{
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("fm_file_menu");
	}
	
	public virtual IEnumerator goto_multiplayer_menu()
	{
		this.gameObject.SendMessage("play_se_scene_change", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.2f);		
		
		GameObject mul_per_obj = GameObject.Find("Multiplayer_persistent");
		if (mul_per_obj) {
			Destroy(mul_per_obj);
		}
		
		mul_per_obj = GameObject.Find("Persistent");
		if (mul_per_obj) {
			Destroy(mul_per_obj);
		}
		
		if ((this.playerName == string.Empty) || (this.playerName == "Player")) {
			
			FmStatSharp.after_player_name_scene = "multiplayer_menu";
			Application.LoadLevel("menu_player_name");
		} else {
			Application.LoadLevel("multiplayer_menu");
		}
	}
	
	public virtual IEnumerator push_retry_button()
	{
		// Networked games return to the lobby via goto_menu_lobby; local games go to the map after
		// the all-out message.
		if (!FmStatSharp.is_local_game) {
			this.StartCoroutine(this.goto_menu_lobby());
		}
		else {
			this.gameObject.SendMessage("play_home_all_out", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.2f);
			Application.LoadLevel("menu_map");			
		}
	}
	
	public virtual void goto_setting()
	{
		// Coming from the cinput scene keeps the earlier return scene, so back_from_setting does
		// not land in cinput.
		if (Application.loadedLevelName != "lordevan_cinput") {
			FmStatSharp.pre_scene_name = Application.loadedLevelName;
		}
		Application.LoadLevel("menu_setting");
	}
	
	public virtual void goto_cinput()
	{
		Application.LoadLevel("lordevan_cinput");
	}
	
	public virtual IEnumerator back_from_setting()
	{
		yield return new WaitForSeconds(0.1f);
		// Empty means no scene was recorded, so home is used.
		if (FmStatSharp.pre_scene_name != string.Empty) {
			Application.LoadLevel(FmStatSharp.pre_scene_name);
		}
		else {
			Application.LoadLevel("menu_home");
		}
	}
	
	public virtual void goto_store()
	{
		FmStatSharp.pre_scene_name = Application.loadedLevelName;
		Application.LoadLevel("menu_store");
	}
	
	public virtual void goto_stats()
	{
		FmStatSharp.pre_scene_name = Application.loadedLevelName;
		Application.LoadLevel("ugui_stats");
	}
	
	public virtual void back_from_stats()
	{
		if (FmStatSharp.pre_scene_name != string.Empty) {
			Application.LoadLevel(FmStatSharp.pre_scene_name);
		}
		else {
			Application.LoadLevel("menu_home");
		}
	}
	
	public virtual IEnumerator back_from_store()
	{
		yield return new WaitForSeconds(0.1f);
		if (FmStatSharp.pre_scene_name != string.Empty) {
			Application.LoadLevel(FmStatSharp.pre_scene_name);
		}
		else {
			Application.LoadLevel("menu_home");
		}
	}

	public virtual bool check_stamina()
	{
		// Only checks for at least one stamina point; nothing is spent.
		if (DataController.data_stamina < 1) {
			Debug.Log("You don't have enough stamina");
			return false;
		} else {
			return true;
		}
	}
	
	public virtual IEnumerator goto_buy_stamina()
	{
		// Recorded before the wait for the back methods to use.
		FmStatSharp.pre_scene_name = Application.loadedLevelName;
		yield return new WaitForSeconds(0.4f);
		
		Application.LoadLevel("menu_buy_stamina");
	}
	
	public virtual void OpenFapps()
	{
		// Android opens its own page; other platforms a general one.
		if(Application.platform == RuntimePlatform.Android)
			Application.OpenURL("http://apps.studio.example/android");
		else
			Application.OpenURL("http://apps.studio.example");
	}
	
	public virtual void OpenCalnenia()
	{
		Application.OpenURL("https://social.example/pages/studio-page");
	}

	
	public virtual void OpenFacebookPage()
	{
		Application.OpenURL("https://social.example/pages/game-page");
	}
 }
