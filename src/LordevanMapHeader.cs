using System;

// The header of a multi-field map (".fhd"): the folder holding its "field/x_z.fld" files and the world layout.
[Serializable]
public class LordevanMapHeader
{
	public LordevanMapHeader(string p_folder_name, int p_fld_max, int p_chunk_size, int p_chunk_h_max, int p_chunk_v_max)
	{
		this.folder_name = p_folder_name;
		this.fld_max = p_fld_max;
		this.chunk_size = p_chunk_size;
		this.chunk_h_max = p_chunk_h_max;
		this.chunk_v_max = p_chunk_v_max;
	}

	public string folder_name;

	public int fld_max;

	public int chunk_size;

	public int chunk_h_max;

	public int chunk_v_max;
}
