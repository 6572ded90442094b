using UnityEngine;

[System.Serializable]
public class rotate_y : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		// Spins about local Z at 130 degrees per second, independent of frame rate.
		transform.rotation = transform.rotation * Quaternion.AngleAxis(130 * Time.deltaTime, new Vector3(0, 0, 1));
	}
}
