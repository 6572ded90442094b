/*
 * Keeps a static flag, is_adfuri_hide, which the static constructor sets to true before first use
 * of the class.
 */
using System;
using UnityEngine;

[System.Serializable]
public class hide_adfuri : MonoBehaviour
{
	private GameObject adf_manager_obj;
	[NonSerialized]
	public static bool is_adfuri_hide;
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	static hide_adfuri()
	{
		is_adfuri_hide = true;
	}
}
