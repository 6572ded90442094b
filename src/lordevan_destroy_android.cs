/*
 * Destroys its own game object as soon as Start runs, with no condition.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_destroy_android : MonoBehaviour {

	public virtual void Start () {
		Destroy( gameObject );
	}
	public virtual void Update () {
	
	}
}
