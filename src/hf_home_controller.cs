/*
 * Runs the home menu scene. Awake sets the target frame rate to 60, loads saved data and caches
 * Animation components. Start frees the cursor, hides the back button and removes persistent
 * objects left by other scenes. The play_ methods start named clips on those cached animations.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_home_controller : MonoBehaviour
{
	public GameObject root_anim_obj;

	private Animation root_anim_comp;

	public GameObject root_anim_obj2;

	private Animation root_anim_comp2;

	public GameObject root_anim_obj3;

	private Animation root_anim_comp3;

	public GameObject root_anim_obj4;

	private Animation root_anim_comp4;

	public GameObject root_anim_obj5;

	private Animation root_anim_comp5;

	public GameObject back_button_obj;

	public virtual void Awake()
	{
		Application.targetFrameRate = 60;
		DataController.load_all_data();
		// The play_ methods use only these four cached components, so root_anim_obj to
		// root_anim_obj4 each need an Animation assigned.
		root_anim_comp = (Animation)root_anim_obj.GetComponent(typeof(Animation));
		root_anim_comp2 = (Animation)root_anim_obj2.GetComponent(typeof(Animation));
		root_anim_comp3 = (Animation)root_anim_obj3.GetComponent(typeof(Animation));
		root_anim_comp4 = (Animation)root_anim_obj4.GetComponent(typeof(Animation));
	}

	public virtual void Start()
	{
		Screen.lockCursor = false;
		hide_back_button();
		GameObject persistent_obj = GameObject.Find("Multiplayer_persistent");
		if (persistent_obj)
			Destroy(persistent_obj);
		persistent_obj = GameObject.Find("Persistent");
		if (persistent_obj)
			Destroy(persistent_obj);
	}

	public virtual void Update()
	{
	}

	public virtual void play_home_all_in()
	{
		// Each Animation is enabled before Play so that a switched-off component still runs its
		// clip.
		root_anim_comp.enabled = true;
		root_anim_comp.Play("home_all_in");
		root_anim_comp2.enabled = true;
		root_anim_comp2.Play("Qmatch_all_out");
	}

	public virtual void hide_back_button()
	{
		if (back_button_obj)
			back_button_obj.SetActive(false);
	}

	public virtual void show_back_button()
	{
		if (back_button_obj)
			back_button_obj.SetActive(true);
	}

	public virtual void play_home_all_out()
	{
		root_anim_comp2.enabled = true;
		root_anim_comp2.Play("Qmatch_all_out");
		root_anim_comp3.enabled = true;
		root_anim_comp3.Play("wipe_in");
		root_anim_comp4.enabled = true;
		root_anim_comp4.Play("com_btn_back_C");
	}
}
