/*
 * Exposes a shoot_roaring_fire method whose body is empty.
 */
using UnityEngine;
using System;

[System.Serializable]
public class lordevan_menu_anim_script : MonoBehaviour {
	public virtual void shoot_roaring_fire (){
	}

}
