/*
 * Holds an axis-aligned box from two corners, sorted so start_pos gets the smaller and end_pos the
 * larger value on every axis.
 */
using System;
using UnityEngine;

[Serializable]
public class PlanObjArea
{
	public PlanObjArea(Vector3 p_start_pos, Vector3 p_end_pos)
	{
		this.start_pos = new Vector3(Mathf.Min(p_start_pos.x, p_end_pos.x), Mathf.Min(p_start_pos.y, p_end_pos.y), Mathf.Min(p_start_pos.z, p_end_pos.z));
		this.end_pos = new Vector3(Mathf.Max(p_start_pos.x, p_end_pos.x), Mathf.Max(p_start_pos.y, p_end_pos.y), Mathf.Max(p_start_pos.z, p_end_pos.z));
	}

	public Vector3 start_pos;

	public Vector3 end_pos;
}
