/*
 * When Start runs, asks scripts on this object to show a full-screen ad. If none handles the
 * message, nothing happens.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_full_screen_ad : MonoBehaviour {

	public virtual void Start () { 
		gameObject.SendMessage ( "show_full_screen_ad" , SendMessageOptions.DontRequireReceiver );
	}
	public virtual void Update () {
	
	}
}
