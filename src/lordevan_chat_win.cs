/*
 * Chat window that shows its UITextList whenever text is added and hides it again after
 * text_fade_time seconds with no new text. Update counts fade_time down only while no input is in
 * progress, so the list stays up while the player types. start_input and finish_input also set and
 * clear the shared FmStatSharp.is_player_no_move flag on non-mobile builds, which freezes player
 * movement during typing.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_chat_win : MonoBehaviour {
	public GameObject text_list_obj;
	public GameObject text_input_obj;
	public GameObject input_sprite;
	UITextList text_list_comp;
	public float text_fade_time = 8.0f;
	private float fade_time;
	bool is_input;
	public bool is_hide_and_clear;

	public virtual void Start (){
		text_list_comp = (UITextList)text_list_obj.GetComponent(typeof(UITextList));
		is_input = false;
	}

	public virtual void Update () {
		if ( ! is_input ){
			if ( fade_time > 0 ){
				fade_time -= Time.deltaTime;
				if ( fade_time <= 0 ){
					hide_text_list ();
				}
			}
		}
	}

	public virtual void add_text ( string p_str ){
		show_text_list ();
		text_list_obj.SendMessage ( "Add" , p_str );
	}

	public virtual void show_text_list (){
		text_list_comp.textLabel.enabled = true;
		fade_time = text_fade_time;
	}
	public virtual void hide_text_list (){
    	// With is_hide_and_clear set, the lines are cleared but the label stays enabled. Otherwise
    	// the lines are kept and only the label is hidden.
    	if ( is_hide_and_clear ){
    		text_list_comp.Clear();
    	} else {
			text_list_comp.textLabel.enabled = false;
		}
		// Setting fade_time to zero stops Update from counting down and hiding the list again.
		fade_time = 0;
	}
	public virtual void start_input (){
		is_input = true;
		if ( !FmStatSharp.isMobile ) {
			FmStatSharp.is_player_no_move = true;
		}
	}
	public virtual void finish_input (){
		is_input = false;
		if ( !FmStatSharp.isMobile ) {
			FmStatSharp.is_player_no_move = false;
		}
	}


}
