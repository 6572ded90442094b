using System;
using UnityEngine;

public partial class lordevan_mine_controller : MonoBehaviour
{
	public static lordevan_mine_controller SP;

	public static GameObject player_obj;

	public static Transform player_transform;

	public static GameObject[] player_spawn_objs;

	public Vector3 init_start_pos;

	public virtual void Awake()
	{
		lordevan_mine_controller.SP = this;
		lordevan_mine_controller.player_obj = GameObject.FindWithTag("Player");
		lordevan_mine_controller.player_transform = lordevan_mine_controller.player_obj.transform;
	}

	public virtual void Update()
	{
		this.update_chunks();
	}

	// The chunks of the loaded fields that are flagged for it take their blocks and lights from the
	// field and rebuild their block, item and water meshes; a chunk object left empty is destroyed
	// by its ChunkMaker and made again when needed.
	public virtual void update_chunks()
	{
		if (MyField.flds == null) return;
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
				if (!chunk.needBlockUpdate && !chunk.needItemUpdate && !chunk.needWaterUpdate) continue;
				MyField.getBothBox(chunk, chunk.chx * sz, chunk.chy * sz, chunk.chz * sz, (chunk.chx + 1) * sz, (chunk.chy + 1) * sz, (chunk.chz + 1) * sz);
				if (chunk.needBlockUpdate) this.rebuild_chunk_obj(ref chunk.block_obj, chunk, 0);
				if (chunk.needItemUpdate) this.rebuild_chunk_obj(ref chunk.item_obj, chunk, 1);
				if (chunk.needWaterUpdate) this.rebuild_chunk_obj(ref chunk.water_obj, chunk, 2);
				chunk.needBlockUpdate = chunk.needItemUpdate = chunk.needWaterUpdate = false;
			}
		}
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
					if (fld.blocks[i] % 10000 != 199) continue;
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
}
