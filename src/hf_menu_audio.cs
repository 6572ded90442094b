/*
 * Plays one of four effects on the object's AudioSource per play_se_ call, replacing any current
 * clip; an unset clip makes that call do nothing. The menu controller's scene changes send
 * play_se_scene_change here.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_menu_audio : MonoBehaviour
{
	public AudioClip se_alert;
	public AudioClip se_menu;
	public AudioClip se_screen_change;
	public AudioClip se_purchase;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void play_se_alert()
	{
		if (this.se_alert == null) {
			return;
		}
		this.audio.clip = this.se_alert;
		this.audio.Play();
	}
	
	public virtual void play_se_menu()
	{
		if (this.se_menu == null) {
			return;
		}
		this.audio.clip = this.se_menu;
		this.audio.Play();
	}
	
	public virtual void play_se_purchase()
	{
		if (this.se_purchase == null) {
			return;
		}
		this.audio.clip = this.se_purchase;
		this.audio.Play();
	}
	
	public virtual void play_se_scene_change()
	{
		if (this.se_screen_change == null) {
			return;
		}
		this.audio.clip = this.se_screen_change;
		this.audio.Play();
	}
}
