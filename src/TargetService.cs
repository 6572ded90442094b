/*
 * Holds the main and HUD cameras and a damage indicator prefab and parent, reachable through
 * Instance once Awake has run.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetService : MonoBehaviour
{
	public static TargetService Instance;

	public Camera main_camera;

	public Camera hud_camera;

	public GameObject prefab_damage_ind;

	public GameObject damage_ind_parent;

	public virtual void Awake()
	{
		TargetService.Instance = this;
	}
}
