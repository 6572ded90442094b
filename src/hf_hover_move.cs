/*
 * Bobs this transform above a resting height every LateUpdate and, after set_target_zoom, eases it
 * and the parent camera's field of view toward a target for zoom_damping seconds. Start records
 * the resting height and base field of view. update_zoom moves the resting height to the blended
 * y, so the bob follows the zoomed spot.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_hover_move : MonoBehaviour
{
	private float center_y;
	public float move_width;
	public float cycle_speed;
	
	private float start_center_y;
	private float start_move_width;
	
	private Transform my_transform;
	
	public float zoom_damping = 0.2f;
	public Vector3 target_zoom_pos = new Vector3(0,0,0);
	public float target_fov = 60f;

	private Camera parent_camera;
	
	private float m_FinalZoomTime = 0f;
	
	public hf_hover_move()
	{
		this.move_width = 0.1f;
		this.cycle_speed = 2.0f;
	}
	 
	public virtual void Start()
	{
		this.my_transform = this.transform;
		// Requires a parent carrying a Camera; its fov is driven here.
		this.parent_camera = transform.parent.gameObject.camera;
		
		this.center_y = this.my_transform.localPosition.y;
		this.start_center_y = this.center_y;
		this.start_move_width = this.move_width;
		this.target_fov = FmStatSharp.basic_fov;
		this.parent_camera.fov = this.target_fov;
	}
	
	public virtual void LateUpdate()
	{
		if (m_FinalZoomTime > Time.time)
			update_zoom();
		
		// Abs of the sine keeps the bob at or above center_y; width 0.1 and speed 2 rise 0 to 0.1
		// and back every pi/2 seconds, in real time.
		float py = this.center_y + Mathf.Abs(this.move_width * Mathf.Sin(this.cycle_speed * Time.realtimeSinceStartup));
		Vector3 pos = this.my_transform.localPosition;
		pos.y = py;
		this.my_transform.localPosition = pos;
	}
	
	public virtual void hide_mesh()
	{
		// show_mesh restores the Start height rather than subtracting 100.
		this.center_y += 100;
	}
	
	public virtual void show_mesh()
	{
		this.center_y = this.start_center_y;
	}
	
	public virtual void stop_walk()
	{
		this.move_width = 0;
	}
	
	public virtual void start_walk()
	{
		this.move_width = this.start_move_width;
		this.change_move_width();
	}
	
	public virtual void set_target_zoom(Vector3 p_pos)
	{
		this.target_zoom_pos = p_pos;
		this.m_FinalZoomTime = Time.time + this.zoom_damping;
		
		this.change_move_width();
	}
	
	public virtual void change_move_width()
	{
		// A zero target means no zoom: wide bob and base fov; otherwise a small bob and fov
		// divided by 1.5 (60 becomes 40).
		if (this.target_zoom_pos != Vector3.zero) {
			this.move_width = 0.0065f;
			this.target_fov = FmStatSharp.basic_fov/1.5f;
			
		}
		else {
			this.move_width = 0.025f;
			this.target_fov = FmStatSharp.basic_fov;
		}	
	}
	
	public virtual void update_zoom()
	{
		this.zoom_damping = Mathf.Max(this.zoom_damping, 0.01f);
		
		// Blend goes 0 to 1 across the window; damping 0.2 with 0.05 s left gives 0.75.
		float blend = 1 - ((m_FinalZoomTime - Time.time)/this.zoom_damping);
		this.my_transform.localPosition = Vector3.Lerp(this.my_transform.localPosition, this.target_zoom_pos, blend);
		this.parent_camera.fov = Mathf.Lerp(this.parent_camera.fov, this.target_fov, blend);
		this.center_y = this.my_transform.localPosition.y;
	}
}
