/*
 * Runs the shop screen: Awake publishes itself as SP, Start fills the gems label and marks each
 * weapon entry as owned or shows its name, and equip_item only records the chosen weapon name.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopController : MonoBehaviour
{
	public static ShopController SP;

	public GameObject item_grid_obj;

	public GameObject gems_label_obj;

	public string equipped_item = string.Empty;

	public virtual void Awake()
	{
		SP = this;
	}

	public virtual void Start()
	{
		this.refresh_info();
	}

	public virtual void refresh_top_bar_info()
	{
		((UILabel)this.gems_label_obj.GetComponent(typeof(UILabel))).text = LordevanDataManager.data_total_gems.ToString() + "G";
	}

	// Each weapon's entry in the grid (a child named after the weapon) shows whether it is owned.
	public virtual void refresh_info()
	{
		this.refresh_top_bar_info();
		foreach (string weapon in GameParams.WEAPON1_ITEMS)
		{
			Transform entry = this.item_grid_obj.transform.Find(weapon);
			// Weapons with no child of that name in the grid are skipped, so the grid may show
			// only some of WEAPON1_ITEMS.
			if (entry == null) continue;
			ShopItem item = GameParams.GetShopItem(weapon);
			((UILabel)entry.GetComponent(typeof(UILabel))).text = item.is_own_this() ? "OWNED" : item.show_name;
		}
	}

	public virtual void equip_item(string p_weapon_name)
	{
		this.equipped_item = p_weapon_name;
	}
}
