using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class lordevan_mine_controller : MonoBehaviour
{
	public static lordevan_mine_controller SP;

	public static GameObject static_go;

	public static GameObject player_obj;

	public static Transform player_transform;

	public static GameObject[] player_spawn_objs;

	public static GameObject[] other_player_objs;

	public static GameObject[] satellite_objs = new GameObject[0];

	public static vp_FPSController player_p_comp;

	public static vp_FPSController player_cont_comp;

	public static vp_FPSCamera player_camera_comp;

	public static UserPlayer player_class_obj;

	public static List<FPSPlayerNodeFm> playerList = new List<FPSPlayerNodeFm>();

	public static Dictionary<int, int> weapon_kills_dic = new Dictionary<int, int>();

	public static float ready_time;

	public static float round_time;

	public static int team_destroy_points;

	public static int current_cursor_index;

	public static bool is_admin;

	public static byte[] blocks_3;

	public static byte[] lights_3;

	public Vector3 init_start_pos;

	public bool is_game_over;

	public int team_ticket = 100;

	public float current_respawn_time;

	public bool is_waiting_respawn_start;

	public GameObject player_health_obj;

	public GameObject respawn_label;

	public UILabel respawn_label_comp;

	public UILabel team_ticket_label_comp;

	public GameObject score_root_obj;

	public GameObject kill_log_win_obj;

	public init_stage_background stage_background_comp;

	// The HUD's slot buttons (slot_button_stat), each showing its item slot.
	public GameObject[] slot_objs = new GameObject[0];

	public GameObject i_prefabPlayerMesh;

	public GameObject i_prefabRocket;

	public GameObject i_prefabGrenade;

	public GameObject i_prefabGrenadeLauncher;

	public GameObject i_prefabTitanFire;

	public GameObject i_prefabMine;

	public GameObject i_prefabTitanCallItem;

	public GameObject i_prefabItemShield;

	public GameObject i_prefabItemSpeed;

	// The zombie kinds a level can bring; the stage's zombie preset chooses among them.
	public GameObject[] i_prefabZombies = new GameObject[0];

	// The field the player stood in at the last frame.
	private MyField current_fld;

	// The level starts: the player objects are found and the map named by the menu is loaded.
	public virtual void Awake()
	{
		lordevan_mine_controller.SP = this;
		lordevan_mine_controller.static_go = this.gameObject;
		lordevan_mine_controller.player_obj = GameObject.FindWithTag("Player");
		lordevan_mine_controller.player_transform = lordevan_mine_controller.player_obj.transform;
		lordevan_mine_controller.player_p_comp = (vp_FPSController)lordevan_mine_controller.player_obj.GetComponent(typeof(vp_FPSController));
		lordevan_mine_controller.player_cont_comp = lordevan_mine_controller.player_p_comp;
		lordevan_mine_controller.player_camera_comp = (vp_FPSCamera)lordevan_mine_controller.player_obj.GetComponentInChildren(typeof(vp_FPSCamera));
		lordevan_mine_controller.player_class_obj = new UserPlayer();
		lordevan_mine_controller.player_class_obj.load_slots();
		lordevan_mine_controller.clear_static_vals();
		FmStatSharp.player_skin_ind = GameParams.GetSkinInd();
		FmStatSharp.game_play_time = 0;
		FmStatSharp.is_mission_success = false;
		lordevan_chara_controller.refresh_zombie_objs();
		lordevan_mine_controller.satellite_objs = GameObject.FindGameObjectsWithTag("satellite");
		if (this.respawn_label) this.respawn_label_comp = (UILabel)this.respawn_label.GetComponent(typeof(UILabel));
		if (Network.isClient) return;
		if (FmStatManager.current_fm_file_path.EndsWith(".fhd")) MyField.load_fhd_file();
		else MyField.load_fm_file();
		if (this.is_own_map()) MyField.init_save_file();
		LordevanMoveUtil.SetMoveRange(0, MyField.CHUNKMAX * MyField.CHUNKSZ * MyField.FLDMAX - 1);
	}

	// The round: a short wait, then the stage's round time (the multiplayer round time online);
	// the local player joins the player list and is announced.
	public virtual void Start()
	{
		lordevan_mine_controller.ready_time = 5f;
		lordevan_mine_controller.round_time = Network.peerType != NetworkPeerType.Disconnected ? GameParams.MULTI_ROUND_TIME : (GameParams.ROUND_TIME_MODE ? FmStatSharp.current_game_stage.round_time : 0);
		FPSPlayerNodeFm node = new FPSPlayerNodeFm();
		node.playerName = DataController.road_string("PlayerName", "Player");
		node.networkPlayer = Network.player;
		node.player_obj = lordevan_mine_controller.player_obj;
		node.health_obj_index = this.get_health_obj_index();
		node.color_id = this.get_player_color();
		node.connected_round_time = lordevan_mine_controller.round_time;
		lordevan_mine_controller.playerList.Add(node);
		this.player_health_obj.SendMessage("set_player_name", node.playerName, SendMessageOptions.DontRequireReceiver);
		this.set_player_color(node.color_id, node.networkPlayer);
		lordevan_mine_controller.refresh_slots();
		this.set_current_weapon(0);
		if (Network.isServer) MultiplayerFunctions.SP.RegisterHost(GameSettings.serverTitle, MultiplayerMenu2.get_server_comment());
		this.SpawnLocalPlayer();
	}

	public virtual void Update()
	{
		this.update_chunks();
		this.check_respawn();
		int slots = lordevan_mine_controller.player_class_obj.weapon_slots.Length;
		if (cInput.GetKeyDown("NextSlot")) this.set_current_weapon((lordevan_mine_controller.current_cursor_index + 1) % slots);
		if (cInput.GetKeyDown("PreviousSlot")) this.set_current_weapon((lordevan_mine_controller.current_cursor_index + slots - 1) % slots);
		if (this.is_game_over) return;
		if (lordevan_mine_controller.ready_time > 0)
		{
			lordevan_mine_controller.ready_time -= Time.deltaTime;
			if (lordevan_mine_controller.ready_time <= 0 && !Network.isClient) this.spawn_wave();
			return;
		}
		FmStatSharp.game_play_time += Time.deltaTime;
		if (lordevan_mine_controller.round_time <= 0) return;
		lordevan_mine_controller.round_time -= Time.deltaTime;
		if (lordevan_mine_controller.round_time > 0 || Network.isClient) return;
		this.end_round();
	}

	// The server or an offline game ends the round, for the other players too.
	public virtual void end_round()
	{
		if (Network.isServer) this.networkView.RPC("rpc_game_over", RPCMode.OthersBuffered, lordevan_mine_controller.team_destroy_points);
		this.rpc_game_over(lordevan_mine_controller.team_destroy_points);
	}

	// The round is over: the weapon kills are kept and the results are shown.
	[RPC]
	public virtual void rpc_game_over(int p_destroy_points)
	{
		// A timed local round is won by lasting to its end.
		if (lordevan_mine_controller.round_time <= 0 && GameParams.ROUND_TIME_MODE) FmStatSharp.is_mission_success = true;
		this.is_game_over = true;
		lordevan_mine_controller.team_destroy_points = p_destroy_points;
		this.store_weapon_kills();
		Application.LoadLevel("menu_result");
	}

	// Destroy points count for the team and the player; the local player's kills count per weapon.
	[RPC]
	public virtual void rpc_destroy_point(NetworkPlayer np, int p_point, int p_weapon_id, int p_zombie_type)
	{
		lordevan_mine_controller.team_destroy_points += p_point;
		foreach (FPSPlayerNodeFm node in lordevan_mine_controller.playerList)
			if (node.networkPlayer == np) node.score += p_point;
		if (np != Network.player) return;
		int kills;
		lordevan_mine_controller.weapon_kills_dic.TryGetValue(p_weapon_id, out kills);
		lordevan_mine_controller.weapon_kills_dic[p_weapon_id] = kills + 1;
	}

	// The satellites to defend: the round is lost when none is left with hp.
	public static void check_satellite_alive()
	{
		foreach (GameObject obj in lordevan_mine_controller.satellite_objs)
			if (obj && ((satellite)obj.GetComponent(typeof(satellite))).hp >= 0) return;
		if (Network.isClient || lordevan_mine_controller.SP.is_game_over) return;
		lordevan_mine_controller.SP.end_round();
	}

	// An item dropped on the server is put in the other players' worlds too.
	public virtual void send_put_item(int p_item_type, Vector3 p_pos, NetworkViewID p_id)
	{
		this.networkView.RPC("rpc_put_item", RPCMode.OthersBuffered, p_item_type, p_pos, p_id);
	}

	[RPC]
	public virtual void rpc_put_item(int p_item_type, Vector3 p_pos, NetworkViewID p_id)
	{
		foreach (GameObject prefab in new GameObject[] { this.i_prefabItemShield, this.i_prefabItemSpeed })
		{
			if (((hf_item)prefab.GetComponent(typeof(hf_item))).item_type != p_item_type) continue;
			GameObject item = (GameObject)Instantiate(prefab, p_pos, Quaternion.identity);
			item.networkView.viewID = p_id;
		}
	}

	// A zombie killed by the local player; a hunt mission is won at its number of zombies.
	public virtual void increment_zombie_kills()
	{
		foreach (FPSPlayerNodeFm node in lordevan_mine_controller.playerList)
		{
			if (node.networkPlayer != Network.player) continue;
			node.kills++;
			node.zombie_kills++;
			GameStage stage = FmStatSharp.current_game_stage;
			if (FmStatSharp.is_local_game && stage != null && stage.game_mode == 2 && node.zombie_kills >= stage.kill_zombies && !this.is_game_over)
			{
				FmStatSharp.is_mission_success = true;
				this.rpc_game_over(lordevan_mine_controller.team_destroy_points);
			}
		}
	}

	// The round's statics start again for the next round.
	public static void clear_static_vals()
	{
		lordevan_mine_controller.playerList = new List<FPSPlayerNodeFm>();
		lordevan_mine_controller.weapon_kills_dic = new Dictionary<int, int>();
		lordevan_mine_controller.team_destroy_points = 0;
		lordevan_mine_controller.satellite_objs = new GameObject[0];
		lordevan_mine_controller.ready_time = 0;
		lordevan_mine_controller.round_time = 0;
		lordevan_chara_controller.exist_zombies_num = 0;
	}

	// Adds this round's kills of each weapon to the saved totals.
	public virtual void store_weapon_kills()
	{
		foreach (KeyValuePair<int, int> entry in lordevan_mine_controller.weapon_kills_dic)
		{
			string key = "weapon_kills_" + entry.Key.ToString();
			ZDatabase.instance.WriteEnc(key, DataController.road_int(key, 0) + entry.Value);
		}
	}

	// The weapon of the chosen slot is the one in hand.
	public virtual void set_current_weapon(int p_index)
	{
		lordevan_mine_controller.current_cursor_index = p_index;
		int weapon_id = lordevan_mine_controller.player_class_obj.weapon_slots[p_index];
		foreach (GameObject weapon in lordevan_mine_controller.player_camera_comp.m_Weapons)
			weapon.SetActive(((vp_FPSShooter)weapon.GetComponent(typeof(vp_FPSShooter))).weapon_id == weapon_id);
	}

	// Each slot button shows the icon and count of its item slot.
	public static void refresh_slots()
	{
		UserPlayer player = lordevan_mine_controller.player_class_obj;
		foreach (GameObject slot_obj in lordevan_mine_controller.SP.slot_objs)
		{
			int slot = ((slot_button_stat)slot_obj.GetComponent(typeof(slot_button_stat))).slot_id;
			ChunkMaker.select_uv2(player.item_slots[slot]);
			((Image)slot_obj.GetComponent(typeof(Image))).sprite = lordevan_material_manager.SP.icon_sprites[ChunkMaker.uv_textures[2]];
			((Text)slot_obj.GetComponentInChildren(typeof(Text))).text = player.item_slots[slot] == 0 ? string.Empty : player.item_slots_num[slot].ToString();
		}
	}

	// The fields around the player are loaded; the chunks of the loaded fields that are flagged take
	// their blocks and lights from the field and rebuild their block, item and water meshes; a chunk
	// object left empty is destroyed by its ChunkMaker and made again when needed.
	public virtual void update_chunks()
	{
		if (MyField.flds == null) return;
		MyField player_fld = MyField.getFieldWithPos(lordevan_mine_controller.player_transform.position);
		if (player_fld != null && !player_fld.loaded && !Network.isClient) MyField.load_next_field(player_fld.x, player_fld.z);
		if (player_fld != null && Network.isClient) this.request_chunks(player_fld);
		if (player_fld != null && player_fld != this.current_fld && !Network.isClient) MyField.unload_dis2_field(player_fld.x, player_fld.z);
		this.current_fld = player_fld;
		int sz = MyField.CHUNKSZ;
		foreach (MyField fld in MyField.flds)
		{
			if (!fld.loaded) continue;
			foreach (Chunk chunk in fld.chunks)
			{
				if (!chunk.loaded)
				{
					chunk.allocate_damages();
					chunk.loaded = true;
				}
				foreach (GameObject obj in new GameObject[] { chunk.block_obj, chunk.item_obj, chunk.water_obj })
					if (obj) ((ChunkMaker)obj.GetComponent(typeof(ChunkMaker))).check_dis_base_prop();
				if (!chunk.needBlockUpdate && !chunk.needItemUpdate && !chunk.needWaterUpdate) continue;
				if (Network.isClient && chunk.network_stats != 2) continue;
				MyField.getBothBox(chunk, chunk.chx * sz, chunk.chy * sz, chunk.chz * sz, (chunk.chx + 1) * sz, (chunk.chy + 1) * sz, (chunk.chz + 1) * sz);
				if (chunk.needBlockUpdate) this.rebuild_chunk_obj(ref chunk.block_obj, chunk, 0);
				if (chunk.needItemUpdate) this.rebuild_chunk_obj(ref chunk.item_obj, chunk, 1);
				if (chunk.needWaterUpdate) this.rebuild_chunk_obj(ref chunk.water_obj, chunk, 2);
				chunk.needBlockUpdate = chunk.needItemUpdate = chunk.needWaterUpdate = false;
			}
			if (!Network.isClient) fld.scan_chunks();
		}
	}

	// A client asks the server once for each chunk of the fields around the player (marked 1 until
	// it is received), setting each field up as it is reached.
	public virtual void request_chunks(MyField p_fld)
	{
		for (int fx = Mathf.Max(p_fld.x - 1, 0); fx <= Mathf.Min(p_fld.x + 1, MyField.FLDMAX - 1); fx++)
			for (int fz = Mathf.Max(p_fld.z - 1, 0); fz <= Mathf.Min(p_fld.z + 1, MyField.FLDMAX - 1); fz++)
			{
				if (!MyField.flds[fx, fz].loaded) MyField.load_fld(MyField.flds[fx, fz]);
				foreach (Chunk chunk in MyField.flds[fx, fz].chunks)
				{
					if (chunk.network_stats != 0) continue;
					chunk.network_stats = 1;
					this.networkView.RPC("request_chunk", RPCMode.Server, Network.player, fx, fz, chunk.chx, chunk.chy, chunk.chz);
				}
			}
	}

	// A player who connects is given the map's sizes, start, range and background, to ask for its chunks.
	public virtual void OnPlayerConnected(NetworkPlayer p_player)
	{
		this.networkView.RPC("set_map_basic_info", p_player, MyField.FLDMAX, MyField.CHUNKMAX, MyField.CHUNKVMAX, MyField.CHUNKSZ, this.init_start_pos, FmStatSharp.is_custom_multi, LordevanMoveUtil.move_min, FmStatSharp.stage_background_index);
	}

	// A map of the player's own played offline: edit mode, a custom map or an adventure map (.fhd).
	public virtual bool is_own_map()
	{
		return Network.peerType == NetworkPeerType.Disconnected && (FmStatSharp.is_edit_mode || FmStatSharp.is_custom_map || FmStatManager.current_fm_file_path.EndsWith(".fhd"));
	}

	// The player's own map is saved when the level is left (the next scene's load destroys it) or the app quits.
	public virtual void OnDestroy()
	{
		if (MyField.flds != null && this.is_own_map()) MyField.save_file_to_storage();
	}

	public virtual void OnApplicationQuit()
	{
		this.OnDestroy();
	}

	public virtual void rebuild_chunk_obj(ref GameObject p_obj, Chunk p_chunk, int p_objmode)
	{
		if (p_obj == null) p_obj = this.make_chunk_obj(p_chunk, p_objmode);
		((ChunkMaker)p_obj.GetComponent(typeof(ChunkMaker))).SetField(p_chunk.blocks, p_chunk.lights, p_chunk.size);
	}

	public virtual GameObject make_chunk_obj(Chunk p_chunk, int p_objmode)
	{
		GameObject obj = new GameObject("chunk", typeof(MeshFilter), typeof(MeshRenderer));
		obj.transform.position = new Vector3((p_chunk.f_x * MyField.CHUNKMAX + p_chunk.chx) * MyField.CHUNKSZ, p_chunk.chy * MyField.CHUNKSZ, (p_chunk.f_z * MyField.CHUNKMAX + p_chunk.chz) * MyField.CHUNKSZ);
		ChunkMaker maker = (ChunkMaker)obj.AddComponent(typeof(ChunkMaker));
		maker.objmode = p_objmode;
		maker.chunk = p_chunk;
		return obj;
	}

	public static void chunk_damage(float p_damage, Vector3 p_pos)
	{
		lordevan_mine_controller.SP.chunk_damage(p_damage, p_pos, false);
	}

	public static void chunk_damage(float[] p_param)
	{
		lordevan_mine_controller.SP.chunk_damage(p_param[0], new Vector3(p_param[1], p_param[2], p_param[3]), false);
	}

	// The block hit at p_pos counts the damage and breaks at its hit points; a network game passes
	// the hit on unless it came from there.
	public virtual void chunk_damage(float p_damage, Vector3 p_pos, bool p_is_rpc)
	{
		Vector3 b = MyField.get_damage_block_pos(new float[] { p_damage, p_pos.x, p_pos.y, p_pos.z });
		int x = (int)b.x, y = (int)b.y, z = (int)b.z;
		int block = MyField.getBlock(x, y, z);
		if (block > 0 && block != 8)
		{
			MyField fld = MyField.getField(x, y, z);
			int index = MyField.toIndex(x - fld.x * MyField.CHUNKMAX * MyField.CHUNKSZ, y, z - fld.z * MyField.CHUNKMAX * MyField.CHUNKSZ, fld.hSize);
			fld.damages[index] = (byte)Mathf.Min(255, fld.damages[index] + p_damage);
			if (fld.damages[index] >= lordevan_block_util.block_hps[block % 10000])
			{
				fld.damages[index] = 0;
				lordevan_mine_controller.chunk_set_block(0, x, y, z, true);
			}
		}
		if (!p_is_rpc && Network.peerType != NetworkPeerType.Disconnected)
			this.networkView.RPC("rpc_damage", RPCMode.Others, p_damage, p_pos);
	}

	// Seconds as minutes and seconds: 90 gives "1:30".
	public static string get_time_text(float p_time)
	{
		int seconds = Mathf.FloorToInt(p_time);
		return (seconds / 60).ToString() + ":" + (seconds % 60).ToString("00");
	}

	// Sets a block of the world and marks its chunk (and, when asked, the chunks beside it) for rebuilding.
	public static void chunk_set_block(int p_type, int x, int y, int z, bool p_update_next)
	{
		if (MyField.getBlock(x, y, z) < 0) return;
		MyField.setBlock(x, y, z, (short)p_type);
		Vector3 chunk_pos = MyField.get_chunk_pos(new Vector3(x, y, z));
		Chunk chunk = MyField.getChunk((int)chunk_pos.x, (int)chunk_pos.y, (int)chunk_pos.z);
		if (chunk == null) return;
		chunk.needBlockUpdate = true;
		chunk.needItemUpdate = true;
		chunk.needWaterUpdate = true;
		if (p_update_next) MyField.update_next_chunks(chunk_pos, new float[] { 0, x - 1, y - 1, z - 1 }, true, false, 8);
	}

	// Each block that stands for a real object becomes that object in the scene: the player spawn
	// markers (block 199) become "player_spawn" points.
	public virtual void put_real_objs()
	{
		for (int fx = 0; fx < MyField.FLDMAX; fx++)
			for (int fz = 0; fz < MyField.FLDMAX; fz++)
			{
				MyField fld = MyField.flds[fx, fz];
				if (!fld.loaded) continue;
				int hs = MyField.CHUNKMAX * MyField.CHUNKSZ;
				for (int i = 0; i < fld.blocks.Length; i++)
				{
					if (!lordevan_block_util.is_real_obj(fld.blocks[i])) continue;
					GameObject spawn = new GameObject("player_spawn");
					spawn.tag = "player_spawn";
					spawn.transform.position = new Vector3(i % hs + fx * hs, i / (hs * hs), i / hs % hs + fz * hs);
				}
			}
	}

	// A random spawn point, one block above its marker; the start position when there is none.
	public virtual Vector3 get_player_spawn_pos()
	{
		if (player_spawn_objs == null || player_spawn_objs.Length == 0) return this.init_start_pos;
		GameObject spawn = player_spawn_objs[UnityEngine.Random.Range(0, player_spawn_objs.Length)];
		return spawn.transform.position + new Vector3(0, 1, 0);
	}

	// A wave at the level's zombie spawn points: the stage's zombie preset gives the kinds (the first
	// preset + 1 prefabs) and the number; online the clients get each zombie with its view id.
	public virtual void spawn_wave()
	{
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("enemy_spawn");
		if (spawns.Length == 0 || this.i_prefabZombies.Length == 0) return;
		for (int i = 0; i < 3 + FmStatSharp.zombie_preset * 2; i++)
		{
			int kind = UnityEngine.Random.Range(0, Mathf.Min(FmStatSharp.zombie_preset + 1, this.i_prefabZombies.Length));
			Vector3 pos = spawns[i % spawns.Length].transform.position;
			GameObject zombie = (GameObject)Instantiate(this.i_prefabZombies[kind], pos, Quaternion.identity);
			if (Network.peerType == NetworkPeerType.Disconnected) continue;
			zombie.networkView.viewID = Network.AllocateViewID();
			this.networkView.RPC("rpc_zombie", RPCMode.Others, kind, pos, zombie.networkView.viewID);
		}
	}

	[RPC]
	public virtual void rpc_zombie(int p_kind, Vector3 p_pos, NetworkViewID p_id)
	{
		GameObject zombie = (GameObject)Instantiate(this.i_prefabZombies[p_kind], p_pos, Quaternion.identity);
		zombie.networkView.viewID = p_id;
	}

	// The last zombie of a wave is down: the next wave comes.
	public virtual void all_zombies_cleared()
	{
		if (!Network.isClient) this.spawn_wave();
	}
}
