/*
 * When Start runs, destroys its own game object unless FmStatSharp.is_edit_mode is set.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_block_mode_button : MonoBehaviour {

	public virtual void Start () {
		if ( !FmStatSharp.is_edit_mode ) {
			GameObject.Destroy ( gameObject );
		}
	}

	public virtual void Update () {
	
	}
}
