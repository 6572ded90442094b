/*
 * After each frame's updates, clamps this object's local x position to the range min_x to max_x,
 * which defaults to -250 to 250.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_panel_pos_limit : MonoBehaviour {
	public int max_x;
	public int min_x;
	private Transform my_transform;
	public lordevan_panel_pos_limit () {
		this.max_x = 250;
		this.min_x = -250;
	}
	public virtual void Awake (){
		my_transform = transform;
	}
	/// <summary>
	/// Running in LateUpdate corrects positions that other scripts set during Update in the same
	/// frame. For example, an x of 300 becomes 250 and -400 becomes -250.
	/// </summary>
	public virtual void LateUpdate (){
		if ( my_transform.localPosition.x > max_x ){
			Vector3 temp_pos = my_transform.localPosition;
			temp_pos.x = max_x;
			my_transform.localPosition = temp_pos;			
		}
		if ( my_transform.localPosition.x < min_x ){
			Vector3 temp_pos = my_transform.localPosition;
			temp_pos.x = min_x;
			my_transform.localPosition = temp_pos;			
		}
	}

}
