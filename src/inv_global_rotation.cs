/*
 * Each frame forces the world rotation to the fixed Euler angles, overriding any rotation
 * inherited from parents.
 */
using System;
using UnityEngine;

[Serializable]
public class inv_global_rotation : MonoBehaviour {
	
	public float rot_x;
	public float rot_y;
	public float rot_z;
	
	
	public virtual void  Start () {}
	
	public virtual void  Update ()
	{
		transform.rotation = Quaternion.Euler(rot_x,rot_y,rot_z);
	}
	
}
