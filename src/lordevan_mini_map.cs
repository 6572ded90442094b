/*
 * Moves this object onto layer 9 when Start runs.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_mini_map : MonoBehaviour {

	public virtual void Start (){
		gameObject.layer = 9;
	}
	public virtual void Update () {
	}
}
