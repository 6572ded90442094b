/*
 * Textures a box mesh with one atlas tile and acts as a pickup. set_uv gets the type's tile from
 * ChunkMaker.select_uv2, calcUVs turns it into an inset UV rectangle in the shared static uvs, and
 * the loop writes that rectangle to each face's four vertices. On trigger, item objects refill a
 * random owned weapon, cure the player or add the stored type to a slot, then destroy themselves.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class uv_texture : MonoBehaviour {

	[System.NonSerialized]
	public static float[] uvs = new float[4];
	
	public int TEXTURE_SIZE = 256;
	public int TEXTURE_VOXEL_SIZE = 16;
	public int maxvi = 24;
	public float uvBase = 0;
	public bool is_item;
	public bool is_ammo;
	public bool is_health;
	public bool is_titan_call;
	public GameObject mes_prefab;
	private int bk_type;
	
	public virtual void Start()
	{
		// Ammo, health and titan-call pickups get fixed type ids here; other objects keep their
		// mesh UVs until set_uv is called.
		if (is_ammo) set_uv(198);
		if (is_health) set_uv(197);
		if (is_titan_call) set_uv(206);
	}
	
	public virtual void set_uv (int type) {
		bk_type = type;
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		var mesh_uvs = new Vector2[maxvi];

		ChunkMaker.select_uv2((short)type);
		calcUVs(ChunkMaker.uv_textures[0], uvs);
		// With defaults, 256/16 gives 16 tiles per row, so help_size is 0.0625; from uvBase 0 it
		// rises to 0.0625 and resets to 0, so helpBase is 0.
		var help_size = 1.0f / (TEXTURE_SIZE / TEXTURE_VOXEL_SIZE);
		uvBase += help_size;
		if (uvBase >= help_size) uvBase = 0;
		var helpBase = uvBase;
		float criteriaX = 0;
		
		// maxvi 24 gives six faces of four vertices; i 1 writes vertices 4 to 11, faces 1 and 2,
		// which is why i 2 is skipped.
		for (var i=0; i<maxvi/4; i++) {
			if (i == 1) {
				mesh_uvs[i*4+0] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
				mesh_uvs[i*4+1] = new Vector2(uvs[2] + helpBase,uvs[1] + criteriaX);
				mesh_uvs[i*4+5] = new Vector2(uvs[2] + helpBase,uvs[3] + criteriaX);
				mesh_uvs[i*4+4] = new Vector2(uvs[0] + helpBase,uvs[3] + criteriaX);
				mesh_uvs[i*4+2] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
				mesh_uvs[i*4+3] = new Vector2(uvs[2] + helpBase,uvs[1] + criteriaX);
				mesh_uvs[i*4+7] = new Vector2(uvs[2] + helpBase,uvs[3] + criteriaX);
				mesh_uvs[i*4+6] = new Vector2(uvs[0] + helpBase,uvs[3] + criteriaX);
			} else {
				if (i == 2) continue;
				
				if (i == 0) {
					mesh_uvs[i*4+1] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+3] = new Vector2(uvs[2] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+2] = new Vector2(uvs[2] + helpBase,uvs[3] + criteriaX);
					mesh_uvs[i*4+0] = new Vector2(uvs[0] + helpBase,uvs[3] + criteriaX);
				} else if (i >= 3) {
					mesh_uvs[i*4+3] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+1] = new Vector2(uvs[2] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+2] = new Vector2(uvs[2] + helpBase,uvs[3] + criteriaX);
					mesh_uvs[i*4+0] = new Vector2(uvs[0] + helpBase,uvs[3] + criteriaX);
				} else {
					mesh_uvs[i*4+3] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+1] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+2] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
					mesh_uvs[i*4+0] = new Vector2(uvs[0] + helpBase,uvs[1] + criteriaX);
				}
			}
		}
		
		mesh.uv = mesh_uvs;
	}

	/// <summary>
	/// Atlas tile to UV rectangle: with 16 tiles per row, tile 37 is column 5, row 2 from the top,
	/// giving u 0.3135 to 0.374 and v 0.8135 to 0.874; the 0.001 inset on each side keeps sampling
	/// inside the tile.
	/// </summary>
	public virtual void calcUVs(int i,float[] uvs){
    	var texTileNum = TEXTURE_SIZE/TEXTURE_VOXEL_SIZE;
		
    	var texTileNumX = i%texTileNum;
    	var texTileNumY = i/texTileNum;
    
    	var texTileSize = 1.0f/texTileNum;
		var grayUVOffset = 0.001f;
    	uvs[0] = texTileNumX*texTileSize + grayUVOffset;
    	uvs[1] = (1.0f - texTileNumY*texTileSize - texTileSize) + grayUVOffset;
    	uvs[2] = uvs[0] + texTileSize - grayUVOffset - grayUVOffset;
    	uvs[3] = uvs[1] + texTileSize - grayUVOffset - grayUVOffset;
	}

	// 가까이 가면 아이템 입수
	public virtual void OnTriggerEnter (Collider other) {
		if (is_item) {
			if (is_ammo) {
				GameObject weapon = null;
				int weapon_index;
				int i;
				// Up to 100 random tries for an owned weapon; flooring a range ending at Count
				// minus 0.01 gives indices 0 to Count-1, so Count 4 gives 0 to 3. If no try
				// succeeds nothing is refilled, yet the pickup is still destroyed.
				for (i=0; i<100; ++i) {
					weapon_index = (int)Mathf.Floor(Random.Range(0f, lordevan_mine_controller.player_camera_comp.m_Weapons.Count - 0.01f));
					weapon = lordevan_mine_controller.player_camera_comp.m_Weapons[weapon_index];
					vp_FPSShooter shooter = (vp_FPSShooter)weapon.GetComponent("vp_FPSShooter");
					if (!shooter.is_own) continue;
					weapon.SendMessage("get_weapon_magazine", SendMessageOptions.DontRequireReceiver);
					lordevan_game_ui_js.SP.disp_ammo_message(shooter.weapon_id, shooter.AmmoMaxCount);
					other.gameObject.SendMessage("play_ammo_sound", SendMessageOptions.DontRequireReceiver);
					break;
				}
				Destroy(gameObject);
			} else if (is_health) {
				lordevan_mine_controller.player_obj.SendMessage("Cure", 10, SendMessageOptions.DontRequireReceiver);
				lordevan_game_ui_js.SP.disp_ammo_message(197, 10);
				other.gameObject.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject);
			} else {
				// bk_type is the last type passed to set_uv; in edit mode only the sound plays.
				if (!FmStatSharp.is_edit_mode)
					lordevan_mine_controller.player_class_obj.add_item_to_slot(bk_type);
				other.gameObject.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject);
			}
		}
	}
	
	public virtual void disp_message (string mes_text) {
		// Spawns mes_prefab at the origin and writes the text into its UILabel.
		GameObject obj = (GameObject)Instantiate(mes_prefab, new Vector3(0, 0, 0), Quaternion.identity);
		UILabel label_comp = (UILabel)obj.GetComponent("UILabel");
		label_comp.text = mes_text;
	}
}
