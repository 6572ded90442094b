/*
 * Edits the stored player name: Start fills whichever of two name fields exist with the saved name
 * or "Player", and set_name_and_go_next saves the field text after a short wait, then loads
 * after_player_name_scene, or menu_home when that is empty.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[Serializable]
public class hf_player_name_controller : MonoBehaviour
{
	public GameObject user_name_input;
	public UIInput name_input_c;
	
	public GameObject ugui_user_name_input;
	public InputField ugui_name_input_c;
		
	public virtual void Start()
	{
		string playerName = DataController.road_string("PlayerName", "Player");
		
		// A stored empty name also shows as "Player".
		if(playerName == string.Empty) playerName = "Player";
		
		user_name_input = GameObject.Find ("user_name_input");
		if (this.user_name_input) {
			this.name_input_c = (UIInput)this.user_name_input.GetComponent("UIInput");
			this.name_input_c.text = playerName;
		}
		
		ugui_user_name_input = GameObject.Find ("ugui_user_name_input");
		if (this.ugui_user_name_input) {
			this.ugui_name_input_c = this.ugui_user_name_input.GetComponent("InputField") as InputField;
			this.ugui_name_input_c.text = playerName;
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual IEnumerator set_name_and_go_next()
	{
		yield return new WaitForSeconds(0.4f);
		
		this.rename_player_name();
		
		if (FmStatSharp.after_player_name_scene != string.Empty) {
			Application.LoadLevel(FmStatSharp.after_player_name_scene);
		}
		else {
			Application.LoadLevel("menu_home");
		}
	}
	
	public virtual void rename_player_name()
	{
		
		// The newer UI field wins when both exist; the text is written under PlayerName, the key
		// Start reads back.
		if(this.ugui_user_name_input) { 
			ZDatabase.instance.WriteEnc("PlayerName", ugui_name_input_c.text);
		} else if (this.user_name_input) {
			ZDatabase.instance.WriteEnc("PlayerName", name_input_c.text);
		}
	}
 }
