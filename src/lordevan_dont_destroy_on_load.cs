/*
 * On Awake, calls DontDestroyOnLoad so this object is kept alive across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_dont_destroy_on_load : MonoBehaviour {
	public virtual void Awake (){
		DontDestroyOnLoad ( gameObject );
	}
}
