using UnityEngine;

[System.Serializable]
public class lordevan_panel_pos_limit : MonoBehaviour {
	public int max_x;
	public int min_x;
	private Transform my_transform;
	/// <summary>
	/// Defaults allow x between -250 and 250; Inspector values override them.
	/// </summary>
	public lordevan_panel_pos_limit () {
		float def_max_x = 250.0f;
		float def_min_x = -250.0f;
		this.max_x = (int) def_max_x;
		this.min_x = (int) def_min_x;
	}
	public virtual void Awake (){
		my_transform = transform;
	}
	/// <summary>
	/// Runs after Update so any movement made this frame is clamped before rendering.
	/// </summary>
	public virtual void LateUpdate (){
		if ( my_transform.localPosition.x > max_x ){
			float pos_x = max_x;
			Vector3 temp_pos = my_transform.localPosition;
			temp_pos.x = pos_x;
			my_transform.localPosition = temp_pos;			
		}
		if ( my_transform.localPosition.x < min_x ){
			float pos_x = min_x;
			Vector3 temp_pos = my_transform.localPosition;
			temp_pos.x = pos_x;
			my_transform.localPosition = temp_pos;			
		}
	}

}
