/*
 * Each time the object is enabled, it takes its scale and its local x and y position from static
 * MobileMove settings.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_aim_button : MonoBehaviour {
	public virtual void Awake (){
	}
	public virtual void OnEnable (){

		transform.localScale = new Vector3 (1, 1, 1) * MobileMove.aim_button_scale;
		Vector3 temp_pos = transform.localPosition;
		temp_pos.y = MobileMove.aim_button_v;
		transform.localPosition = temp_pos;
		// Reads the position again so that setting x keeps the y value written just above.
		temp_pos = transform.localPosition;
		temp_pos.x = MobileMove.aim_button_h;
		transform.localPosition = temp_pos;


	}

}
