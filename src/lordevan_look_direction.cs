using System;
using UnityEngine;

[Serializable]
public class lordevan_look_direction : MonoBehaviour
{
	public virtual void Start()
	{
	}

	/// <summary>
	/// Overwrites the world rotation every frame with the three stored Euler angles.
	/// </summary>
	public virtual void Update()
	{
		base.transform.eulerAngles = new Vector3(this.x_rot, this.y_rot, this.z_rot);
	}

	public float x_rot;

	public float y_rot;

	public float z_rot;
}
