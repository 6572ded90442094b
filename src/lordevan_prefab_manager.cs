using System;
using UnityEngine;

[Serializable]
public class lordevan_prefab_manager : MonoBehaviour
{
	public static lordevan_prefab_manager SP;

	// The zombies' shots: bullets, rockets, fire and the poison cloud, by index.
	public GameObject[] enemy_bullets;

	public virtual void Awake()
	{
		lordevan_prefab_manager.SP = this;
	}
}
