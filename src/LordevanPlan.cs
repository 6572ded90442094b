using System;

// A binary plan (".fpl"): a box of blocks, x-major, then y, then z (index x*y_size*z_size + y*z_size + z).
[Serializable]
public class LordevanPlan
{
	public LordevanPlan(short[] p_blocks, int p_x, int p_y, int p_z)
	{
		this.blocks = p_blocks;
		this.x_size = p_x;
		this.y_size = p_y;
		this.z_size = p_z;
	}

	public short[] blocks;

	public int x_size;

	public int y_size;

	public int z_size;
}
