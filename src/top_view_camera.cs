/*
 * Top-down follow camera: each LateUpdate places it at the target's x, camera_distance behind on
 * z, at camera_height, and aims at the target.
 */
using UnityEngine;

[System.Serializable]
public class top_view_camera : MonoBehaviour {

	public GameObject target_obj;
	private int zoom_stat = 1;
	private float last_change_time;
	public int camera_height = 10;
	public int camera_distance = 10;
	
	public virtual void Start()
	{
		zoom_stat = 1;
		set_zoom(zoom_stat);
		last_change_time = 0;
	}
	
	public virtual void Update () {
		last_change_time += Time.deltaTime;
	}
	
	public virtual void LateUpdate () {
		Vector3 pos = transform.position;
		pos.x = target_obj.transform.position.x;
		pos.z = target_obj.transform.position.z - camera_distance;
		pos.y = camera_height;
		transform.position = pos;
		transform.LookAt(target_obj.transform);
	}
	
	public virtual void toggle_zoom() {
		// Presses within 0.4 seconds of the last change are ignored; Update accumulates that time.
		if (last_change_time < 0.4f) return;
		// Zoom steps run 1, 2, 0, giving fields of view 30, 20, 45.
		if (zoom_stat == 2) zoom_stat = 0; else zoom_stat++;
		set_zoom(zoom_stat);
		last_change_time = 0;
	}
	
	public virtual void set_zoom(int p_stat) {
		if (p_stat == 0) camera.fieldOfView = 45;
		else if (p_stat == 1) camera.fieldOfView = 30;
		else if (p_stat == 2) camera.fieldOfView = 20;
	}
}
