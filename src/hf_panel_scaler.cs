/*
 * Scales the object uniformly by screen aspect at start: 16:9 (1.778) gives about 1.0, 4:3 about
 * 0.76.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_panel_scaler : MonoBehaviour {

	public virtual void Start()
	{
		float aspect = (float)Screen.width * 1f / ((float)Screen.height * 1f);
		float scale = aspect * 0.54545f + 0.031819f;
		this.transform.localScale = new Vector3(scale, scale, scale);
		
	}
	
	public virtual void Update()
	{
	}
}
