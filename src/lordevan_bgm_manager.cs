/*
 * On Awake, instantiates audio_obj only when no object named "menu_BGM_audio(Clone)" is found in
 * the scene.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_bgm_manager : MonoBehaviour {

	public GameObject audio_obj;

	public virtual void Awake () {
		var bgm_manage = GameObject.Find ( "menu_BGM_audio(Clone)" );
		if ( ! bgm_manage ){
			Instantiate ( audio_obj );
		}
	}
}
