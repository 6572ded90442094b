/*
 * Key and value row for the stats overview; set_info sets both labels.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class entry_overview : MonoBehaviour {

	public Text key_obj;
	public Text data_obj;
	
	public virtual void set_info (string p_key, string p_data) {
		key_obj.text = p_key;
		data_obj.text = p_data;
	}
}
