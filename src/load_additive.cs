/*
 * Loads the scene named in scene_name on Start, adding it to the objects already loaded.
 */
using System;
using UnityEngine;

[System.Serializable]
public class load_additive : MonoBehaviour
{
	public string scene_name;
	public virtual void Start()
	{
		Application.LoadLevelAdditive(this.scene_name);
	}
	public virtual void Update()
	{
	}
}
