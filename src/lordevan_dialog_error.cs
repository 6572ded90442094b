/*
 * Error dialog; set_mes puts the given message in its text.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class lordevan_dialog_error : MonoBehaviour {

	public Text text_mes;
	
	public virtual void set_mes (string p_str) {
		text_mes.text = p_str;
	}
}
