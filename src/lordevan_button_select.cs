/*
 * Switches a button between two looks. button_on and button_off each activate one sprite object,
 * deactivate the other and recolor the label.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_button_select : MonoBehaviour {
	public GameObject on_sprite_obj;
	public GameObject off_sprite_obj;
	public GameObject label_obj;
	public Color on_label_color;
	public Color off_label_color;

	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void button_on (){
		this.on_sprite_obj.SetActive ( true );
		this.off_sprite_obj.SetActive ( false );
		// label_obj must carry a UILabel. Without one the cast gives null and setting the color
		// throws a NullReferenceException.
		UILabel label_comp = (UILabel)this.label_obj.GetComponent(typeof(UILabel));
		label_comp.color = this.on_label_color;
	}
	public virtual void button_off (){
		this.on_sprite_obj.SetActive ( false );
		this.off_sprite_obj.SetActive ( true );
		UILabel label_comp = (UILabel)this.label_obj.GetComponent(typeof(UILabel));
		label_comp.color = this.off_label_color;
	}

}
