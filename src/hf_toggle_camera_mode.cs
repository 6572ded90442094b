/*
 * Pressing C swaps which of two cameras is enabled: this GameObject's camera (mode 0) or
 * another_camera (mode 1). Both objects need a Camera component.
 */
using System;
using UnityEngine;

[System.Serializable]
public class hf_toggle_camera_mode : MonoBehaviour
{
	public GameObject another_camera;
	public int current_camera_mode;
	public virtual void Start()
	{
		this.current_camera_mode = 0;
	}
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.C))
		{
			this.toggle_camera_mode();
		}
	}
	public virtual void toggle_camera_mode()
	{
		if (this.current_camera_mode == 0)
		{
			this.gameObject.camera.enabled = false;
			this.another_camera.camera.enabled = true;
			this.current_camera_mode = 1;
		}
		else
		{
			this.gameObject.camera.enabled = true;
			this.another_camera.camera.enabled = false;
			this.current_camera_mode = 0;
		}
	}
}
