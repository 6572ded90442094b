using System;
using UnityEngine;

public partial class lordevan_mine_controller : MonoBehaviour
{
	public static lordevan_mine_controller SP;

	public static GameObject player_obj;

	public static GameObject[] player_spawn_objs;

	public Vector3 init_start_pos;

	public virtual void Awake()
	{
		lordevan_mine_controller.SP = this;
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
		if (p_update_next) MyField.update_next_chunks(chunk_pos, new float[] { 0, x, y, z }, true, true, 1);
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
