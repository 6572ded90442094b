public partial class lordevan_mine_controller : global::UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Stores a player's reported health in that player's entry in playerList, looked up by
    /// NetworkPlayer. The update is applied only when the entry's health_obj_index is in the slot
    /// range 0 to 7. The loop stops at the first matching entry, whether or not the update was
    /// applied.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void rpc_player_health(float p_health, global::UnityEngine.NetworkPlayer np)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == np)
            {
                // Slot 0 is the only slot that drives player_health_obj, so the on-screen gauge
                // follows that player alone. Entries with -1 (no free slot) or an out-of-range
                // slot are not updated.
                if (current.health_obj_index >= 0 && current.health_obj_index < 8)
                {
                    current.health = p_health;
                    // The entry is copied out, changed, then written back at index i. The
                    // write-back is what stores the change when the list element is a value type.
                    playerList[i] = current;
                    if (current.health_obj_index == 0)
                        this.player_health_obj.SendMessage("set_gauge", p_health, global::UnityEngine.SendMessageOptions.DontRequireReceiver);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Records a player's color id on their list entry and pushes the color to two places. For slot
    /// 0, the health gauge gets the resolved color from GameParams.GetPlayerColor. The spawned
    /// player object, if any, gets the raw id.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void set_player_color(int p_color_id, global::UnityEngine.NetworkPlayer np)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == np)
            {
                if (current.health_obj_index >= 0 && current.health_obj_index < 8)
                {
                    current.color_id = p_color_id;
                    playerList[i] = current;
                    if (current.health_obj_index == 0)
                        this.player_health_obj.SendMessage("set_player_color", global::GameParams.GetPlayerColor(p_color_id), global::UnityEngine.SendMessageOptions.DontRequireReceiver);
                }
                // This runs outside the slot check, so a player without a valid slot still has
                // their spawned object recolored.
                if (current.player_obj != null)
                    current.player_obj.SendMessage("set_player_color", p_color_id, global::UnityEngine.SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the lowest slot from 0 to 7 that no playerList entry uses. For example, if the
    /// entries hold 0, 1 and 3, the result is 2. When all eight slots are taken it returns -1,
    /// which the range checks in rpc_player_health and set_player_color then reject.
    /// </summary>
    public virtual int get_health_obj_index()
    {
        for (int i = 0; i < 8; i++)
        {
            bool used = false;
            foreach (global::FPSPlayerNodeFm node in playerList)
            {
                if (node.health_obj_index == i)
                {
                    used = true;
                    break;
                }
            }
            if (!used)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Same lowest-free search as get_health_obj_index, but over color_id. When ids 0 to 7 are all
    /// in use, it returns 0 instead of -1, so the result is always a usable color id.
    /// </summary>
    public virtual int get_player_color()
    {
        for (int i = 0; i < 8; i++)
        {
            bool used = false;
            foreach (global::FPSPlayerNodeFm node in playerList)
            {
                if (node.color_id == i)
                {
                    used = true;
                    break;
                }
            }
            if (!used)
                return i;
        }
        return 0;
    }

    public virtual void OnNetworkLoadedLevel()
    {
        global::UnityEngine.Debug.Log("OnNetworkLoadedLevel yobareta");
    }

    /// <summary>
    /// Unity calls this when the connection to the server drops. A drop after is_game_over is set
    /// is ignored. Otherwise the session is flagged as a forced disconnect, weapon kills are
    /// stored, and the result scene loads.
    /// </summary>
    public virtual void OnDisconnectedFromServer()
    {
        global::UnityEngine.Debug.Log("OnDisconnectedFromServer yobareta");
        if (!this.is_game_over)
        {
            global::FmStatSharp.is_force_disconnect = true;
            global::MultiplayerMenu2.is_from_browser = false;
            this.store_weapon_kills();
            global::UnityEngine.Application.LoadLevel("menu_result");
        }
    }

    /// <summary>
    /// Gives the local player object a freshly allocated NetworkViewID. It then announces the
    /// player to every other peer with SpawnOnNetwork, passing the current position, rotation, the
    /// new id and the six skin indices. Does nothing when offline.
    /// </summary>
    public virtual void SpawnLocalPlayer()
    {
        if (global::UnityEngine.Network.peerType == global::UnityEngine.NetworkPeerType.Disconnected) return;
        global::UnityEngine.Debug.Log("SpawnLocalPlayer ");
        global::UnityEngine.Vector3 position = lordevan_mine_controller.player_obj.transform.position;
        global::UnityEngine.Quaternion rotation = lordevan_mine_controller.player_obj.transform.rotation;
        global::UnityEngine.NetworkViewID id = global::UnityEngine.Network.AllocateViewID();
        lordevan_mine_controller.player_obj.networkView.viewID = id;
        // OthersBuffered keeps the call in the server's buffer, so peers that join later also
        // spawn this player. The sender does not run SpawnOnNetwork itself, and amOwner is always
        // sent as false.
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected) this.networkView.RPC("SpawnOnNetwork", global::UnityEngine.RPCMode.OthersBuffered, new object[] { position, rotation, id, false, global::UnityEngine.Network.player, global::FmStatSharp.player_skin_ind[0], global::FmStatSharp.player_skin_ind[1], global::FmStatSharp.player_skin_ind[2], global::FmStatSharp.player_skin_ind[3], global::FmStatSharp.player_skin_ind[4], global::FmStatSharp.player_skin_ind[5] });
    }

    /// <summary>
    /// Builds the visible mesh for a remote player from i_prefabPlayerMesh at the given pose and
    /// applies the six skin indices. If the sender has a playerList entry, the mesh gets that
    /// entry's name label, view id and current color.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void SpawnOnNetwork(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id, bool amOwner, global::UnityEngine.NetworkPlayer np, int p_skin_0, int p_skin_1, int p_skin_2, int p_skin_3, int p_skin_4, int p_skin_5)
    {
        global::UnityEngine.Debug.Log("SpawnLocalPlayer ");
        global::UnityEngine.GameObject player_mesh_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabPlayerMesh, pos, rot);
        global::Target target = player_mesh_obj.GetComponent<global::Target>();
        global::CharaMeshManager meshManager = player_mesh_obj.GetComponent<global::CharaMeshManager>();
        meshManager.change_skin(p_skin_0, p_skin_1, p_skin_2, p_skin_3, p_skin_4, p_skin_5);
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == np)
            {
                target.TargetName = current.playerName;
                target.Redraw(-1);
                current.player_view_id = view_id;
                current.player_obj = player_mesh_obj;
                // The view id and mesh object are written back before set_player_color is sent, so
                // later color updates from set_player_color reach this mesh.
                playerList[i] = current;
                current.player_obj.SendMessage("set_player_color", current.color_id, global::UnityEngine.SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
        // The mesh's NetworkView takes the sender's allocated id, so network traffic addressed to
        // that id reaches this copy. This happens even when no list entry matched.
        player_mesh_obj.networkView.viewID = view_id;
        // Re-scans the scene by tag so the cached other_player_objs array includes any newly
        // spawned objects that carry the other_player tag.
        lordevan_mine_controller.other_player_objs = global::UnityEngine.GameObject.FindGameObjectsWithTag("other_player");
    }

    public static void reset_other_players()
    {
        lordevan_mine_controller.other_player_objs = global::UnityEngine.GameObject.FindGameObjectsWithTag("other_player");
    }

    /// <summary>
    /// Assigns view_id to the first NetworkView found on go or its children. The go object must
    /// have at least one NetworkView.
    /// </summary>
    public virtual void SetNetworkViewIDs(global::UnityEngine.GameObject go, global::UnityEngine.NetworkViewID view_id)
    {
        global::UnityEngine.Component[] components = go.GetComponentsInChildren(typeof(global::UnityEngine.NetworkView));
        (components[0] as global::UnityEngine.NetworkView).viewID = view_id;
    }

    /// <summary>
    /// Applies the map layout the host sends. The four field sizes are stored in MyField before
    /// insert_flds and client_init_field are called. The debug line that reads flds[0,0] depends on
    /// insert_flds having filled flds.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void set_map_basic_info(int fld_max, int c_max, int v_max, int c_size, global::UnityEngine.Vector3 is_pos, bool is_cstm_multi, float m_offset, int background_index)
    {
        global::UnityEngine.Debug.Log("set_map_basic_info");
        global::MyField.FLDMAX = fld_max;
        global::MyField.CHUNKMAX = c_max;
        global::MyField.CHUNKVMAX = v_max;
        global::MyField.CHUNKSZ = c_size;
        // A single-field map turns fog off; any other field count turns it on.
        if (fld_max == 1) global::UnityEngine.RenderSettings.fog = false;
        else
            global::UnityEngine.RenderSettings.fog = true;
        global::MyField.insert_flds();
        global::UnityEngine.Debug.Log("Chunk length : " + global::MyField.flds[0, 0].chunks.Length.ToString());
        global::UnityEngine.Debug.Log("Chunk max : " + global::MyField.CHUNKMAX.ToString());
        global::UnityEngine.Debug.Log("Chunk vmax : " + global::MyField.CHUNKVMAX.ToString());
        global::UnityEngine.Debug.Log("Chunk size : " + global::MyField.CHUNKSZ.ToString());
        global::MyField.client_init_field();
        this.init_start_pos = is_pos;
        lordevan_mine_controller.player_obj.transform.position = this.init_start_pos;
        lordevan_mine_controller.player_p_comp.init_pos = this.init_start_pos;
        global::FmStatSharp.is_custom_multi = is_cstm_multi;
        // The upper move bound is the map width in blocks minus one. For example, CHUNKMAX 4,
        // CHUNKSZ 16 and FLDMAX 2 give 4 * 16 * 2 - 1 = 127.
        global::LordevanMoveUtil.SetMoveRange(m_offset, (float)(global::MyField.CHUNKMAX * global::MyField.CHUNKSZ * global::MyField.FLDMAX - 1));
        this.stage_background_comp.set_background(background_index);
    }

    /// <summary>
    /// Bounds check for chunk coordinates that arrive over the network. p_fx and p_fz must index
    /// flds. chunk_x and chunk_z must be below CHUNKMAX, and chunk_y below CHUNKVMAX. Returns false
    /// while flds is still null, before set_map_basic_info has run.
    /// </summary>
    private static bool is_chunk_in_range(int p_fx, int p_fz, int chunk_x, int chunk_y, int chunk_z)
    {
        if (global::MyField.flds == null) return false;
        return p_fx >= 0 && p_fx < global::MyField.flds.GetLength(0)
            && p_fz >= 0 && p_fz < global::MyField.flds.GetLength(1)
            && chunk_x >= 0 && chunk_x < global::MyField.CHUNKMAX
            && chunk_y >= 0 && chunk_y < global::MyField.CHUNKVMAX
            && chunk_z >= 0 && chunk_z < global::MyField.CHUNKMAX;
    }

    /// <summary>
    /// Answers a peer's request for one chunk. It loads the field if needed, refreshes the chunk's
    /// blocks if they are stale, LZF-compresses blocks and lights with CLZF2, and sends them only
    /// to the requesting player via reply_chunk3. Out-of-range requests are dropped silently.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void request_chunk(global::UnityEngine.NetworkPlayer np, int p_fx, int p_fz, int chunk_x, int chunk_y, int chunk_z)
    {
        if (!lordevan_mine_controller.is_chunk_in_range(p_fx, p_fz, chunk_x, chunk_y, chunk_z)) return;
        if (!global::MyField.flds[p_fx, p_fz].loaded) global::MyField.load_fld(global::MyField.flds[p_fx, p_fz]);
        // Field-local chunk coordinates become global chunk coordinates. For example, with
        // CHUNKMAX 4, p_fx 1 and chunk_x 2 give global x 6. The y axis is not split across fields.
        global::Chunk chunk = global::MyField.getChunk(chunk_x + p_fx * global::MyField.CHUNKMAX, chunk_y, chunk_z + p_fz * global::MyField.CHUNKMAX);
        // The box spans the chunk's own block range on each axis. For example, with CHUNKSZ 16,
        // chunk x 6 covers blocks 96 up to 112.
        if (chunk.needBlockUpdate) global::MyField.getBothBox(chunk, chunk.chx * global::MyField.CHUNKSZ, chunk.chy * global::MyField.CHUNKSZ, chunk.chz * global::MyField.CHUNKSZ, (chunk.chx + 1) * global::MyField.CHUNKSZ, (chunk.chy + 1) * global::MyField.CHUNKSZ, (chunk.chz + 1) * global::MyField.CHUNKSZ);
        // blocks_3 and lights_3 are static fields, so each reply overwrites the buffers of the
        // previous one. The short block array is converted to bytes before compression, and
        // reply_chunk3 reverses both steps.
        lordevan_mine_controller.blocks_3 = CLZF2.Compress(global::LordevanNbt.short_to_byte_array(chunk.blocks));
        lordevan_mine_controller.lights_3 = CLZF2.Compress(chunk.lights);
        this.networkView.RPC("reply_chunk3", np, new object[] { p_fx, p_fz, chunk_x, chunk_y, chunk_z, lordevan_mine_controller.blocks_3, lordevan_mine_controller.lights_3 });
    }

    /// <summary>
    /// Receiving side of request_chunk. It decompresses the block and light data into the matching
    /// chunk and copies the chunk into the field's block storage over the same range request_chunk
    /// used. It then marks the chunk so block, item and water updates run, and refreshes
    /// neighbouring edges with update_edge_chunk.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void reply_chunk3(int p_fx, int p_fz, int chunk_x, int chunk_y, int chunk_z, byte[] blocks, byte[] lights)
    {
        // The same range check as the sender, so a reply that arrives before this client's map is
        // set up is dropped.
        if (!lordevan_mine_controller.is_chunk_in_range(p_fx, p_fz, chunk_x, chunk_y, chunk_z)) return;
        if (!global::MyField.flds[p_fx, p_fz].loaded) global::MyField.load_fld(global::MyField.flds[p_fx, p_fz]);
        global::Chunk chunk = global::MyField.getChunk(chunk_x + p_fx * global::MyField.CHUNKMAX, chunk_y, chunk_z + p_fz * global::MyField.CHUNKMAX);
        chunk.blocks = global::LordevanNbt.byte_to_short_array(CLZF2.Decompress(blocks));
        chunk.lights = CLZF2.Decompress(lights);
        global::MyField.copy_to_fld(chunk, chunk.chx * global::MyField.CHUNKSZ, chunk.chy * global::MyField.CHUNKSZ, chunk.chz * global::MyField.CHUNKSZ, (chunk.chx + 1) * global::MyField.CHUNKSZ, (chunk.chy + 1) * global::MyField.CHUNKSZ, (chunk.chz + 1) * global::MyField.CHUNKSZ);
        chunk.fld_copied = true;
        chunk.network_stats = 2;
        chunk.needBlockUpdate = chunk.needItemUpdate = chunk.needWaterUpdate = true;
        global::MyField.update_edge_chunk(chunk);
    }

    [global::UnityEngine.RPC]
    public virtual void rpc_damage(float dmg, global::UnityEngine.Vector3 pos)
    {
        this.chunk_damage(dmg, pos, true);
    }

    /// <summary>
    /// The send_rpc_* methods mirror a locally fired shot on other peers. Each sends the shot's
    /// position, rotation and existing view id. Because RPCMode.Others is unbuffered, players who
    /// join afterwards never see the shot, and nothing is sent when offline.
    /// </summary>
    public virtual void send_rpc_rocket(global::UnityEngine.GameObject obj)
    {
        global::UnityEngine.Transform shot_transform = obj.transform;
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected) this.networkView.RPC("rpc_rocket", global::UnityEngine.RPCMode.Others, new object[] { shot_transform.position, shot_transform.rotation, obj.networkView.viewID });
    }

    /// <summary>
    /// Remote copy of a rocket. It shares the shooter's view id and is tagged other_shot. Its
    /// collider is disabled, which the grenade and titan fire copies do not do.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void rpc_rocket(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id)
    {
        global::UnityEngine.GameObject shot_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabRocket, pos, rot);
        shot_obj.networkView.viewID = view_id;
        shot_obj.tag = "other_shot";
        shot_obj.collider.enabled = false;
    }

    public virtual void send_rpc_grenade(global::UnityEngine.GameObject obj)
    {
        global::UnityEngine.Transform shot_transform = obj.transform;
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected) this.networkView.RPC("rpc_grenade", global::UnityEngine.RPCMode.Others, new object[] { shot_transform.position, shot_transform.rotation, obj.networkView.viewID });
    }

    [global::UnityEngine.RPC]
    public virtual void rpc_grenade(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id)
    {
        global::UnityEngine.GameObject shot_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabGrenade, pos, rot);
        shot_obj.networkView.viewID = view_id;
        shot_obj.tag = "other_shot";
    }

    public virtual void send_rpc_grenade_launcher(global::UnityEngine.GameObject obj)
    {
        global::UnityEngine.Transform shot_transform = obj.transform;
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected) this.networkView.RPC("rpc_grenade_launcher", global::UnityEngine.RPCMode.Others, new object[] { shot_transform.position, shot_transform.rotation, obj.networkView.viewID });
    }

    [global::UnityEngine.RPC]
    public virtual void rpc_grenade_launcher(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id)
    {
        global::UnityEngine.GameObject shot_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabGrenadeLauncher, pos, rot);
        shot_obj.networkView.viewID = view_id;
        shot_obj.tag = "other_shot";
        shot_obj.collider.enabled = false;
    }

    public virtual void send_rpc_titan_fire(global::UnityEngine.GameObject obj)
    {
        global::UnityEngine.Transform shot_transform = obj.transform;
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected) this.networkView.RPC("rpc_titan_fire", global::UnityEngine.RPCMode.Others, new object[] { shot_transform.position, shot_transform.rotation, obj.networkView.viewID });
    }

    [global::UnityEngine.RPC]
    public virtual void rpc_titan_fire(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id)
    {
        global::UnityEngine.GameObject shot_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabTitanFire, pos, rot);
        shot_obj.networkView.viewID = view_id;
        shot_obj.tag = "other_shot";
    }

    /// <summary>
    /// Places a mine at the local player's position. The local mine is created even when offline.
    /// Only when connected does it get a new view id and get mirrored to others through rpc_mine.
    /// </summary>
    public virtual void send_mine()
    {
        global::UnityEngine.GameObject mine_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabMine, lordevan_mine_controller.player_obj.transform.position, global::UnityEngine.Quaternion.identity);
        mine_obj.layer = 29;
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected)
        {
            global::UnityEngine.Transform mine_transform = mine_obj.transform;
            global::UnityEngine.NetworkViewID view_id = global::UnityEngine.Network.AllocateViewID();
            mine_obj.networkView.viewID = view_id;
            this.networkView.RPC("rpc_mine", global::UnityEngine.RPCMode.Others, new object[] { mine_transform.position, mine_transform.rotation, mine_obj.networkView.viewID });
        }
    }

    [global::UnityEngine.RPC]
    public virtual void rpc_mine(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id)
    {
        global::UnityEngine.GameObject mine_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(this.i_prefabMine, pos, rot);
        mine_obj.networkView.viewID = view_id;
    }

    /// <summary>
    /// Adds p_coin to the gem total and persists it at once through ZDatabase.WriteEnc under the
    /// data_total_gems key. The gain is then announced to this object's own components.
    /// </summary>
    public virtual void get_item_coin(int p_coin)
    {
        global::LordevanDataManager.data_total_gems += p_coin;
        global::MonoSingleton<global::ZDatabase>.instance.WriteEnc("data_total_gems", global::LordevanDataManager.data_total_gems);
        this.gameObject.SendMessage("show_get_gold", p_coin, global::UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Spawns a remote bullet from any prefab. The prefab must carry lordevan_bullet_controller,
    /// which gets the owning player and the damage.
    /// </summary>
    public virtual void gene_object_bullet(global::UnityEngine.Vector3 pos, global::UnityEngine.Quaternion rot, global::UnityEngine.NetworkViewID view_id, global::UnityEngine.NetworkPlayer np, float p_damage, global::UnityEngine.GameObject p_prefab)
    {
        global::UnityEngine.GameObject bullet_obj = (global::UnityEngine.GameObject)global::UnityEngine.Object.Instantiate(p_prefab, pos, rot);
        bullet_obj.layer = 21;
        bullet_obj.networkView.viewID = view_id;
        bullet_obj.tag = "other_shot";
        global::lordevan_bullet_controller bullet_comp = bullet_obj.GetComponent<global::lordevan_bullet_controller>();
        bullet_comp.owner = np;
        bullet_comp.Damage = p_damage;
    }

    /// <summary>
    /// Handles the local player's death. When d_ticket is true, the death is reported to whoever
    /// keeps the ticket count. The server or an offline game runs rpc_dead directly, and a client
    /// asks the server. Either way the respawn label shows and a 10-second countdown starts for
    /// check_respawn.
    /// </summary>
    public virtual void self_player_dead(bool d_ticket)
    {
        if (d_ticket)
            if (global::UnityEngine.Network.isServer || global::UnityEngine.Network.peerType == global::UnityEngine.NetworkPeerType.Disconnected) this.rpc_dead(global::UnityEngine.Network.player); else this.networkView.RPC("rpc_dead", global::UnityEngine.RPCMode.Server, new object[] { global::UnityEngine.Network.player });
        this.respawn_label.SetActive(true);
        this.current_respawn_time = 10f;
        this.respawn_label_comp.text = "RESPAWN\n" + this.current_respawn_time.ToString();
    }

    /// <summary>
    /// Respawns without a countdown or ticket cost. The server or an offline game respawns at
    /// init_start_pos. A client asks the server, whose rpc_client_respawn replies with
    /// get_player_spawn_pos instead.
    /// </summary>
    public virtual void self_player_dead_in_edit_mode()
    {
        if (global::UnityEngine.Network.isServer || global::UnityEngine.Network.peerType == global::UnityEngine.NetworkPeerType.Disconnected) this.rpc_respawn(this.init_start_pos); else this.networkView.RPC("rpc_client_respawn", global::UnityEngine.RPCMode.Server, new object[] { global::UnityEngine.Network.player });
    }

    /// <summary>
    /// Per-tick respawn countdown that runs only while the player is dead. At 1 second or less it
    /// requests the respawn position once; is_waiting_respawn_start blocks repeat requests on later
    /// frames. At 0 or less it shows the player again. This gives the position request about a
    /// second to arrive before start_from_respawn runs.
    /// </summary>
    public virtual void check_respawn()
    {
        if (!lordevan_mine_controller.player_cont_comp.is_dead) return;
        this.current_respawn_time = this.current_respawn_time - global::UnityEngine.Time.deltaTime;
        this.respawn_label_comp.text = "RESPAWN\n" + lordevan_mine_controller.get_count_down_text(this.current_respawn_time);
        if (this.current_respawn_time <= 1f && !this.is_waiting_respawn_start)
        {
            if (global::UnityEngine.Network.isServer || global::UnityEngine.Network.peerType == global::UnityEngine.NetworkPeerType.Disconnected) this.rpc_respawn(this.get_player_spawn_pos()); else this.networkView.RPC("rpc_client_respawn", global::UnityEngine.RPCMode.Server, new object[] { global::UnityEngine.Network.player });
            this.is_waiting_respawn_start = true;
        }
        if (this.current_respawn_time <= 0f)
        {
            this.start_from_respawn();
            this.is_waiting_respawn_start = false;
        }
    }

    /// <summary>
    /// Rounds the remaining time up to whole seconds. For example, 2.3 gives "3" and 0.4 gives "1".
    /// A result of exactly "0" becomes an empty string so the label shows no number.
    /// </summary>
    public static string get_count_down_text(float p_time)
    {
        string text = global::UnityEngine.Mathf.Ceil(p_time).ToString();
        if (text == "0")
            text = string.Empty;
        return text;
    }

    /// <summary>
    /// Returns the name of the first entry matching np, or an empty string when the player is not
    /// in playerList.
    /// </summary>
    public virtual string get_player_name(global::UnityEngine.NetworkPlayer np)
    {
        foreach (global::FPSPlayerNodeFm current in playerList)
        {
            if (current.networkPlayer == np)
                return current.playerName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Runs on the server. It sends a spawn position from get_player_spawn_pos to the requesting
    /// client only and clears that player's last_dead_time. Each matching entry gets its own reply,
    /// since the loop does not stop at the first match.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void rpc_client_respawn(global::UnityEngine.NetworkPlayer np)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == np)
            {
                this.networkView.RPC("rpc_respawn", current.networkPlayer, new object[] { this.get_player_spawn_pos() });
                current.last_dead_time = 0;
                playerList[i] = current;
            }
        }
    }

    /// <summary>
    /// Runs where tickets are kept. It stamps the player's death time and charges the shared team
    /// ticket pool. At zero or below, an online server broadcasts game over with the team destroy
    /// points and then applies it locally.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void rpc_dead(global::UnityEngine.NetworkPlayer np)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == np)
            {
                current.last_dead_time = global::UnityEngine.Time.realtimeSinceStartup;
                playerList[i] = current;
                // A death costs 10 tickets only once ready_time has run out, and only if the
                // player's connected_round_time differs from round_time by at least 15. For
                // example, 100 against 90 is a gap of 10, so no tickets are lost.
                if (lordevan_mine_controller.ready_time <= 0f && global::UnityEngine.Mathf.Abs(current.connected_round_time - lordevan_mine_controller.round_time) >= 15f)
                    this.team_ticket = this.team_ticket - 10;
                // When offline, the ticket is still reduced but the label is not refreshed here,
                // and rpc_game_over is never reached from this method.
                if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected && global::UnityEngine.Network.isServer)
                {
                    this.rpc_chg_ticket(this.team_ticket);
                    this.networkView.RPC("rpc_chg_ticket", global::UnityEngine.RPCMode.OthersBuffered, new object[] { this.team_ticket });
                }
                if (this.team_ticket <= 0 && global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected && global::UnityEngine.Network.isServer)
                {
                    this.networkView.RPC("rpc_game_over", global::UnityEngine.RPCMode.OthersBuffered, new object[] { lordevan_mine_controller.team_destroy_points });
                    this.rpc_game_over(lordevan_mine_controller.team_destroy_points);
                }
            }
        }
    }

    [global::UnityEngine.RPC]
    public virtual void rpc_chg_ticket(int t_tk)
    {
        this.team_ticket_label_comp.text = t_tk.ToString();
    }

    /// <summary>
    /// Re-equips the weapon at current_cursor_index, then moves the local player object to p_pos
    /// through its respawn message.
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void rpc_respawn(global::UnityEngine.Vector3 p_pos)
    {
        this.set_current_weapon(lordevan_mine_controller.current_cursor_index);
        lordevan_mine_controller.player_obj.SendMessage("respawn", p_pos, global::UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public virtual void start_from_respawn()
    {
        this.respawn_label.SetActive(false);
        lordevan_mine_controller.player_obj.SendMessage("start_from_respawn", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public virtual void killed_by(KillMes p_mes)
    {
        this.killed_by(p_mes.killer, p_mes.weapon_id);
    }

    public virtual void killed_by(global::UnityEngine.NetworkPlayer np)
    {
        this.killed_by(np, 0);
    }

    /// <summary>
    /// Reports the local player's own death with 1 point for the killer. In every branch the kill
    /// is applied locally through rpc_killed_by. When networked as server or client, it is also
    /// broadcast with OthersBuffered so late joiners rebuild the same scores.
    /// </summary>
    public virtual void killed_by(global::UnityEngine.NetworkPlayer np, int p_weapon_id)
    {
        if (global::UnityEngine.Network.isServer)
        {
            this.rpc_killed_by(global::UnityEngine.Network.player, np, 1, p_weapon_id);
            this.networkView.RPC("rpc_killed_by", global::UnityEngine.RPCMode.OthersBuffered, new object[] { global::UnityEngine.Network.player, np, 1, p_weapon_id });
        }
        else if (global::UnityEngine.Network.isClient)
        {
            this.rpc_killed_by(global::UnityEngine.Network.player, np, 1, p_weapon_id);
            this.networkView.RPC("rpc_killed_by", global::UnityEngine.RPCMode.OthersBuffered, new object[] { global::UnityEngine.Network.player, np, 1, p_weapon_id });
        }
        else
            this.rpc_killed_by(global::UnityEngine.Network.player, np, 1, p_weapon_id);
    }

    public virtual void titan_killed_by(KillMes p_mes)
    {
        this.titan_killed_by(p_mes.killer, p_mes.weapon_id);
    }

    /// <summary>
    /// Same as killed_by, but the killer earns 3 points and the broadcast runs regardless of
    /// connection state.
    /// </summary>
    public virtual void titan_killed_by(global::UnityEngine.NetworkPlayer np, int p_weapon_id)
    {
        this.rpc_killed_by(global::UnityEngine.Network.player, np, 3, p_weapon_id);
        this.networkView.RPC("rpc_killed_by", global::UnityEngine.RPCMode.OthersBuffered, new object[] { global::UnityEngine.Network.player, np, 3, p_weapon_id });
    }

    /// <summary>
    /// Updates the scoreboard on every peer. The killer gains p_score kills unless the two players
    /// are the same. The killed player gains one death. The score view refreshes only while it is
    /// active. A kill-log line is added using bracketed hex color codes closed by [-].
    /// </summary>
    [global::UnityEngine.RPC]
    public virtual void rpc_killed_by(global::UnityEngine.NetworkPlayer killed_p, global::UnityEngine.NetworkPlayer killer_p, int p_score, int p_weapon_id)
    {
        string killer_name = string.Empty;
        string killed_name = string.Empty;
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == killer_p)
            {
                if (killed_p != killer_p)
                {
                    current.kills = current.kills + p_score;
                    playerList[i] = current;
                }
                if (this.score_root_obj.activeSelf)
                    this.score_root_obj.SendMessage("refresh_score_lines", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
                killer_name = current.playerName;
                break;
            }
        }
        for (int i = 0; i < playerList.Count; i++)
        {
            global::FPSPlayerNodeFm current = playerList[i];
            if (current.networkPlayer == killed_p)
            {
                current.deaths = current.deaths + 1;
                playerList[i] = current;
                if (this.score_root_obj.activeSelf) this.score_root_obj.SendMessage("refresh_score_lines", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
                killed_name = current.playerName;
                break;
            }
        }
        // A self-kill logs only the victim's name. Any other kill logs killer, weapon name and
        // victim. A player missing from playerList appears as an empty name.
        if (killed_p == killer_p)
            this.kill_log_win_obj.SendMessage("add_text", "[KIA][00FF00]" + killed_name + "[-]");
        else
            this.kill_log_win_obj.SendMessage("add_text", "[00FF00]" + killer_name + "[-][" + ShopItem.get_weapon_name(p_weapon_id) + "][FF0000]" + killed_name + "[-]");
    }

    /// <summary>
    /// Applies destroy points for the local player immediately, then replays the same call buffered
    /// on other peers when connected.
    /// </summary>
    public virtual void increment_destroy_point(int dp, int p_weapon_id, int p_z_type)
    {
        this.rpc_destroy_point(global::UnityEngine.Network.player, dp, p_weapon_id, p_z_type);
        if (global::UnityEngine.Network.peerType != global::UnityEngine.NetworkPeerType.Disconnected) this.networkView.RPC("rpc_destroy_point", global::UnityEngine.RPCMode.OthersBuffered, new object[] { global::UnityEngine.Network.player, dp, p_weapon_id, p_z_type });
    }
}
