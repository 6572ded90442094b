using System;

// A single-field level (".fm"): sizes in blocks, the blocks (hsize*hsize*vsize) and the player's spawn.
[Serializable]
public class LordevanMineLevel
{
	public LordevanMineLevel(short p_hsize, short p_vsize, short[] p_blocks)
	{
		this.hsize = p_hsize;
		this.vsize = p_vsize;
		this.blocks = p_blocks;
	}

	public short hsize;

	public short vsize;

	public short[] blocks;

	public float p_spawn_x;

	public float p_spawn_y;

	public float p_spawn_z;
}
