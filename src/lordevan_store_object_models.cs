/*
 * Shows one model at a time. show_obj deactivates every entry in model_objs, then activates the
 * one at p_index, which must be a valid array index.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_store_object_models : MonoBehaviour {
	public GameObject[] model_objs;

	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual void hide_all_objs () {

		foreach ( GameObject entry in this.model_objs ) {
			entry.SetActive (false);
		}
	}

	public virtual void show_obj ( int p_index ){
		hide_all_objs ();
		model_objs[p_index].SetActive ( true );
	}
}
