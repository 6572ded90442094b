/*
 * Publishes the scene's character skin materials and icon sprites through SP; refresh_slots takes
 * slot icons from icon_sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class lordevan_material_manager : MonoBehaviour
{
	public static lordevan_material_manager SP;

	public Material[] chara_skins;

	public Sprite[] icon_sprites;

	public virtual void Awake()
	{
		lordevan_material_manager.SP = this;
	}
}
