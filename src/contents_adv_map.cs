/*
 * Clears selection: unselect_all broadcasts button_unselect to this object and all its children.
 */
using UnityEngine;

[System.Serializable]
public class contents_adv_map : MonoBehaviour {

	public virtual void Start () {
	
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void unselect_all () {
		gameObject.BroadcastMessage("button_unselect");
	}
}
