using UnityEngine;

[System.Serializable]
public class slot_button_stat : MonoBehaviour {

    /// <summary>
    /// Holds only a slot number for other scripts to read.
    /// </summary>
    public int slot_id;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
