/*
 * When Start runs, destroys its own game object if FmStatSharp.is_dedicated is set.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_destroy_dedicated : MonoBehaviour {

	public virtual void Start () { 
		if ( FmStatSharp.is_dedicated ){
			Destroy( gameObject );
		}
	}
	public virtual void Update () {
	
	}
}
