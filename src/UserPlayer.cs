/*
 * Keeps a player's inventory as parallel short arrays: each slot array holds item ids, and its
 * _num twin holds counts at the same index. The constructor clears ids and seeds every count.
 * load_slots builds the loadout by clearing ids, writing fixed entries, merging owned shop items
 * through load_weapons_from_data and applying edit-mode and admin overrides. add_item_to_slot
 * stacks or places one item and calls lordevan_mine_controller.refresh_slots after each change.
 */
using System;

[Serializable]
public class UserPlayer
{
    public int actor_id;
    public int team_id;
    public int health = 100;
    public int item_slot_page_index = 0;
    public short[] item_slots = new short[64];
    public short[] item_slots_num = new short[64];
    public short[] weapon_slots = new short[8];
    public short[] weapon_slots_num = new short[8];
    public short[] cash_weapon_slots = new short[8];
    public short[] cash_weapon_slots_num = new short[8];

    public int put_count_setry;

    public UserPlayer()
    {
        actor_id = 0;
        team_id = 0;
        health = 100;
        item_slot_page_index = 0;
        item_slots = new short[64];
        item_slots_num = new short[64];
        weapon_slots = new short[8];
        weapon_slots_num = new short[8];
        cash_weapon_slots = new short[8];
        cash_weapon_slots_num = new short[8];
        
        // Admins and edit mode seed every count with 500, the same cap add_item_to_slot stacks to,
        // while other players get 20.
        int item_num=0;
        if(lordevan_mine_controller.is_admin || FmStatSharp.is_edit_mode)
            item_num = 500;
        else item_num = 20;
        
        put_count_setry = 0;
        
		for (var i = 0; i < item_slots.Length; i++)
			item_slots[i] = (short)0;
		for (var i = 0; i < item_slots_num.Length; i++)
			item_slots_num[i] = (short)item_num;
		for (var i = 0; i < weapon_slots.Length; i++)
			weapon_slots[i] = (short)0;
		for (var i = 0; i < weapon_slots_num.Length; i++)
			weapon_slots_num[i] = (short)item_num;
		for (var i = 0; i < cash_weapon_slots.Length; i++)
			cash_weapon_slots[i] = (short)0;
		for (var i = 0; i < cash_weapon_slots_num.Length; i++)
			cash_weapon_slots_num[i] = (short)item_num;
		
    }
    
    /// <summary>
    /// Only ids are reset here; counts keep their earlier values except where add_item_to_slot
    /// fills a new slot with 1.
    /// </summary>
    public virtual void load_slots()
    {
		for (var i = 0; i < weapon_slots.Length; i++)
			weapon_slots[i] = (short)0;
		for (var i = 0; i < item_slots.Length; i++)
			item_slots[i] = (short)0;
        
        
		// This is set before the merge, so owned items cannot claim weapon slot 0 and start from
		// index 1.
		weapon_slots[0] = (short)5;
		
		
		if (!FmStatSharp.is_edit_mode)
		{
			load_weapons_from_data();
		}
		
		
		// These are written after the merge, so they replace whatever it placed at indices 24 to
		// 26, and the 0 at index 26 leaves that slot empty.
		item_slots[24] = (short)4;
		item_slots[25] = (short)45;
		item_slots[26] = (short)0;
		
        // Edit mode skips the merge and writes its own table; indices it leaves out, such as 20 to
        // 22, stay 0.
        if(FmStatSharp.is_edit_mode)
        {
            weapon_slots[0] = (short)100;
            weapon_slots[1] = (short)101;
            weapon_slots[2] = (short)102;
            weapon_slots[3] = (short)103;
            weapon_slots[4] = (short)5;
            weapon_slots[5] = (short)67;
            weapon_slots[6] = (short)000;
                
            item_slots[0] = (short)1;
            item_slots[1] = (short)205;
            item_slots[2] = (short)000;
            item_slots[3] = (short)199;
            item_slots[4] = (short)3;
            item_slots[5] = (short)45;
            item_slots[6] = (short)4;
            item_slots[7] = (short)5;
            item_slots[8] = (short)20;
            item_slots[9] = (short)67;
            item_slots[10] = (short)7;
            item_slots[11] = (short)204;
            item_slots[12] = (short)123;
            item_slots[13] = (short)2;
            item_slots[14] = (short)106;
            item_slots[15] = (short)122;
            item_slots[16] = (short)12;
            item_slots[17] = (short)13;
            item_slots[18] = (short)78;
            item_slots[19] = (short)80;
            item_slots[23] = (short)35;
            item_slots[24] = (short)81;
            item_slots[25] = (short)24;
            item_slots[26] = (short)18;
            item_slots[27] = (short)17;
            item_slots[28] = (short)43;
            item_slots[29] = (short)124;
            item_slots[30] = (short)000;
            item_slots[31] = (short)28;
            item_slots[32] = (short)26;
            item_slots[33] = (short)27;
            item_slots[34] = (short)128;
            item_slots[35] = (short)28;
            item_slots[36] = (short)29;
            item_slots[37] = (short)30;
            
            item_slots[40] = (short)33;
            item_slots[41] = (short)34;
            
            item_slots[43] = (short)43;
            item_slots[44] = (short)4;
            
            item_slots[46] = (short)65;
            item_slots[47] = (short)120;
            
            item_slots[48] = (short)124;
            item_slots[49] = (short)93;
            
        }
        
        // Admin with edit mode also runs the admin-only block below, which writes 21 and 22 again
        // and so decides their final ids.
        if(lordevan_mine_controller.is_admin && FmStatSharp.is_edit_mode)
        {
            item_slots[11] = (short)121;
            item_slots[2] = (short)204;
            
            weapon_slots[6] = (short)104;
            
            item_slots[22] = (short)206;
            item_slots[21] = (short)207;
        }
        
        // Inside this block 21 and 22 are each written twice and the later write stands: 21 ends
        // as 127 and 22 as 125.
        if(lordevan_mine_controller.is_admin)
        {
            item_slots[22] = (short)206;
            item_slots[21] = (short)110;
            
            item_slots[20] = (short)65;
            item_slots[30] = (short)208;
            item_slots[22] = (short)125;
            item_slots[21] = (short)127;
            item_slots[19] = (short)128;
            item_slots[26] = (short)104;
            item_slots[45] = (short)206;
            item_slots[50] = (short)110;
        }
        
        
    }
    
    /// <summary>
    /// For each name in GameParams.WEAPON1_ITEMS that resolves to a shop item the player owns, this
    /// places its icon_id once; is_item_exists stops an id already in a slot from being added
    /// again.
    /// </summary>
    public virtual void load_weapons_from_data()
    {
        
        string[] my_items = GameParams.WEAPON1_ITEMS;
        
        for (int i = 0; i < my_items.Length; i++) 
        {
            
            ShopItem m_item = GameParams.GetShopItem(my_items[i]);
            
            if(m_item != null)
            {
                if(m_item.is_own_this())
                {
                    if(!is_item_exists(m_item.icon_id))
                    {
                        add_item_to_slot(m_item.icon_id);
                    }
                }
            }
        }
    }
    
    
    public virtual bool is_item_exists(int bt)
    {
        // Ids compare modulo 10000, so 10045 matches a slot holding 45.
        int nBt = bt % 10000;
        
		for (var i = 0; i < weapon_slots.Length; i++)
            if (weapon_slots[i] == nBt)
                return true;
		for (var i = 0; i < item_slots.Length; i++)
            if (item_slots[i] == nBt)
                return true;
            
        return false;
        
    }
    
    /// <summary>
    /// Tries in order: a matching weapon slot under 500, a matching item slot under 500, the first
    /// empty weapon slot, then the first empty item slot. With no match and no empty slot the item
    /// is dropped and no refresh happens.
    /// </summary>
    public virtual void add_item_to_slot(int bt)
    {
		int nBt = bt % 10000;		
		for (var i = 0; i < weapon_slots.Length; i++)
        if (weapon_slots[i] == nBt && weapon_slots_num[i] < 500) {
            weapon_slots_num[i]++;
            lordevan_mine_controller.refresh_slots ();
            return;
		}
		for (var i = 0; i < item_slots.Length; i++)
			if (item_slots[i] == nBt && item_slots_num[i] < 500) {
            item_slots_num[i]++;
            lordevan_mine_controller.refresh_slots ();
            return;
			}
		
        // While the player rides a titan, new ids skip empty weapon slots and go to item slots.
        if (!lordevan_mine_controller.player_p_comp.is_riding_titan)
		{
			for (var i = 0; i < weapon_slots.Length; i++)
				if (weapon_slots[i] == 0) {
					weapon_slots[i] = (short)nBt;
					weapon_slots_num[i] = 1;
					lordevan_mine_controller.refresh_slots ();
					return;
				}
		}
		for (var i = 0; i < item_slots.Length; i++)
			if (item_slots[i] == 0) {
				item_slots[i] = (short)nBt;
				item_slots_num[i] = 1;
				lordevan_mine_controller.refresh_slots ();
				return;
			}
    }
    
    
}
