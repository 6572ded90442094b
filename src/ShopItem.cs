/*
 * Describes a shop weapon by internal name, shown name and icon id; ownership is read from a saved
 * integer.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItem
{
	public string name;

	public string show_name;

	public int icon_id;

	public ShopItem(string p_name, string p_show_name, int p_icon_id)
	{
		this.name = p_name;
		this.show_name = p_show_name;
		this.icon_id = p_icon_id;
	}

	// Bought items are stored by hf_purchase_controller.store_weapon under name + "_buy".
	public virtual bool is_own_this()
	{
		return DataController.road_int(this.name + "_buy", 0) == 1;
	}

	public static string get_weapon_name(int p_icon_id)
	{
		ShopItem item = GameParams.GetWeaponFromIconId(p_icon_id);
		// An icon id with no matching weapon gives an empty string.
		return item != null ? item.show_name : string.Empty;
	}
}
