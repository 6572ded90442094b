/*
 * Looks up a scene object named "AdMobManager" on Awake and, if it exists, sends it a hide
 * message.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_admob_destroy : MonoBehaviour {
	public virtual void Awake (){
		GameObject adm_manager = GameObject.Find ( "AdMobManager" );
		if (adm_manager) {
			adm_manager.SendMessage("hide");
		}
	}
}
