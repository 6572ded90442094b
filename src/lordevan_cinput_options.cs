/*
 * Applies the assigned GUI skin, if any, to cInput and opens its menu.
 */
using System;
using UnityEngine;

[Serializable]
public class lordevan_cinput_options : MonoBehaviour {
	public GUISkin skin;
	public virtual void Start (){
		if (skin) cInput.cSkin = skin;
		cInput.ShowMenu (true);
	}
	public virtual void Update (){}
}
