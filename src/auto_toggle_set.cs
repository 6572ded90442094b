/*
 * Joins this object's Toggle to toggle_group_obj on Awake, and each frame rejoins it if the
 * Toggle's group has become null.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class auto_toggle_set : MonoBehaviour {

	public ToggleGroup toggle_group_obj;
	private Toggle _comp;
	
	public virtual void Awake () {
		_comp = gameObject.GetComponent<Toggle>();
		_comp.group = toggle_group_obj;
	}
	
	public virtual void Update () {
		if (_comp.group == null) _comp.group = toggle_group_obj;
	}
}
