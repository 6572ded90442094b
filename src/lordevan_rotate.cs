/*
 * Spins the object every frame about the axis (rot_x, rot_y, rot_z) at rot_speed degrees per
 * second.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_rotate : MonoBehaviour {
	public float rot_x = 0;
	public float rot_y = 0;
	public float rot_z = 0;
	public float rot_speed = 130;
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
		// Unscaled delta time keeps the object turning even when Time.timeScale is 0.
		transform.rotation = transform.rotation * Quaternion.AngleAxis(rot_speed * Time.unscaledDeltaTime, new Vector3(rot_x, rot_y, rot_z));
	}

}
