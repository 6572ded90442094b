/*
 * On Awake, destroys an active scene object named destroy_obj_name, if one is found.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_destroy_specific_obj : MonoBehaviour {
	public string destroy_obj_name;
	public virtual void Awake (){
		var destroy_obj = GameObject.Find ( destroy_obj_name );
		if (destroy_obj != null) {
			Destroy ( destroy_obj );
		}
	}

}
