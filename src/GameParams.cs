using System;
using UnityEngine;

[Serializable]
public class GameParams
{
	// The weapons sold in the store; each name is also its product id.
	public static ShopItem[] SHOP_ITEMS = new ShopItem[] {
		new ShopItem("weapon_shotgun", "SHOTGUN", 107),
		new ShopItem("weapon_machine_gun", "MACHINE GUN", 108),
		new ShopItem("weapon_sniper_rifle", "SNIPER RIFLE", 109),
		new ShopItem("weapon_rocket_launcher", "ROCKET LAUNCHER", 110),
		new ShopItem("weapon_flame_thrower", "FLAME THROWER", 116)
	};

	public static string[] WEAPON1_ITEMS = new string[] { "weapon_shotgun", "weapon_machine_gun", "weapon_sniper_rifle", "weapon_rocket_launcher", "weapon_flame_thrower" };

	public static ShopItem GetShopItem(string p_name)
	{
		foreach (ShopItem item in SHOP_ITEMS)
			if (item.name == p_name) return item;
		return null;
	}

	public static ShopItem GetWeaponFromIconId(int p_icon_id)
	{
		foreach (ShopItem item in SHOP_ITEMS)
			if (item.icon_id == p_icon_id) return item;
		return null;
	}
}
