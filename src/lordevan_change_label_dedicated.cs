/*
 * When Start runs with FmStatSharp.is_dedicated set, it replaces the text of this object's UILabel
 * with change_text.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_change_label_dedicated : MonoBehaviour {
	public string change_text = string.Empty;
	public virtual void Start () {
		if ( FmStatSharp.is_dedicated ){
			UILabel owner_label = (UILabel) gameObject.GetComponent( typeof(UILabel) );
			owner_label.text = this.change_text;
		}
	}
	public virtual void Update () {
	}
}
