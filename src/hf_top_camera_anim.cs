/*
 * Plays the dashCamera clip on this object's Animation when play_dash_anim is called, after Start
 * has fetched it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class hf_top_camera_anim : MonoBehaviour
{
	private Animation anim_comp;
	public virtual void Start()
	{
		this.anim_comp = (Animation)this.GetComponent(typeof(Animation));
	}
	public virtual void Update()
	{
	}
	public virtual void play_dash_anim()
	{
		this.anim_comp.Play("dashCamera");
	}
}
