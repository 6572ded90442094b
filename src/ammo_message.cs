/*
 * Pickup notice: select_uv2 fills ChunkMaker.uv_textures, whose slot 2 indexes the weapon icon
 * sprite, and the ammo shows as "+" and the count.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ammo_message : MonoBehaviour {
	
	public Image icon_image;
	public Text message_text;
	
	public virtual void set_info (int p_weapon_id, int p_ammo) {
		ChunkMaker.select_uv2((short)p_weapon_id);
		icon_image.sprite = lordevan_material_manager.SP.icon_sprites[ChunkMaker.uv_textures[2]];
		message_text.text = "+" + p_ammo;
	}
}
