using System;
using UnityEngine;

[Serializable]
public class LordevanMoveUtil
{
	public static float move_min;

	public static float move_max;

	// The world's floor plan: x and z are kept between p_min and p_max.
	public static void SetMoveRange(float p_min, float p_max)
	{
		LordevanMoveUtil.move_min = p_min;
		LordevanMoveUtil.move_max = p_max;
	}

	public static void CheckMoveRange(Transform p_transform)
	{
		Vector3 pos = p_transform.position;
		pos.x = Mathf.Min(Mathf.Max(pos.x, LordevanMoveUtil.move_min), LordevanMoveUtil.move_max);
		pos.z = Mathf.Min(Mathf.Max(pos.z, LordevanMoveUtil.move_min), LordevanMoveUtil.move_max);
		p_transform.position = pos;
	}
}
