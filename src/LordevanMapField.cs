using System;

// One field of a multi-field map ("field/x_z.fld"): sizes in blocks, the blocks and the field's place (fx, fz).
[Serializable]
public class LordevanMapField
{
	public LordevanMapField(short p_hsize, short p_vsize, short[] p_blocks, int p_fx, int p_fz)
	{
		this.hsize = p_hsize;
		this.vsize = p_vsize;
		this.blocks = p_blocks;
		this.fx = p_fx;
		this.fz = p_fz;
	}

	public short hsize;

	public short vsize;

	public short[] blocks;

	public int fx;

	public int fz;
}
