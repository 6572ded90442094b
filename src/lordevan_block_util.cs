// The block-id rules and tables: which block ids are see-through, drawn as objects, placed as
// real objects or rotatable, and each block type's shape and hit points.
// A block id is type + rotation * 10000; the tables are indexed by the type (id % 10000).
[System.Serializable]
public static class lordevan_block_util
{
	// The largest type ChunkMaker.select_uv draws is 256 (grass).
	private static int BLOCK_TYPE_MAX = 256;

	// Drawn as two crossed planes (ChunkMaker objmode 1, makeFlowerObj): sapling, flowers,
	// mushrooms, torch, wheat, reeds, grass.
	private static int[] OBJECT_BLOCKS = new int[] { 6, 37, 38, 39, 40, 50, 59, 83, 256 };

	// Become GameObjects through lordevan_mine_controller.put_real_objs: the player spawn marker.
	private static int[] REAL_OBJ_BLOCKS = new int[] { 199 };

	// Slopes (stairs) and thin panels keep a rotation.
	private static int[] SLOPE_BLOCKS = new int[] { 53, 67, 125, 126, 127, 128 };
	private static int[] PANEL_BLOCKS = new int[] { 65, 120 };

	private static bool[] objects = make_flags(OBJECT_BLOCKS);
	private static bool[] real_objs = make_flags(REAL_OBJ_BLOCKS);

	// 0 cube, 1 slope, 2 panel
	public static int[] block_shape = make_block_shape();

	// Air, glass (20), objects, real objects, slopes and panels: none fills its cell, so light
	// passes and the faces beside it are drawn.
	private static bool[] translates = make_translates();

	// Compared with the chunk's byte damage counter, so 256 is never reached.
	public static float[] block_hps = make_block_hps();

	// The stone layer at y=2 of every generated or blank map (MyField.generateField).
	public static int edit_mode_floor_block = 1;

	public static bool is_translate(int id)
	{
		int t = id % 10000;
		if (t < 0 || t > BLOCK_TYPE_MAX)
			return false;
		return translates[t];
	}

	public static bool is_object(int id)
	{
		int t = id % 10000;
		if (t < 0 || t > BLOCK_TYPE_MAX)
			return false;
		return objects[t];
	}

	public static bool is_rotatable(int id)
	{
		int t = id % 10000;
		if (t < 0 || t > BLOCK_TYPE_MAX)
			return false;
		return block_shape[t] != 0;
	}

	public static bool is_real_obj(int id)
	{
		int t = id % 10000;
		if (t < 0 || t > BLOCK_TYPE_MAX)
			return false;
		return real_objs[t];
	}

	private static bool[] make_flags(int[] ids)
	{
		bool[] flags = new bool[BLOCK_TYPE_MAX + 1];
		for (int i = 0; i < ids.Length; i++)
			flags[ids[i]] = true;
		return flags;
	}

	private static int[] make_block_shape()
	{
		int[] shape = new int[BLOCK_TYPE_MAX + 1];
		for (int i = 0; i < SLOPE_BLOCKS.Length; i++)
			shape[SLOPE_BLOCKS[i]] = 1;
		for (int i = 0; i < PANEL_BLOCKS.Length; i++)
			shape[PANEL_BLOCKS[i]] = 2;
		return shape;
	}

	private static bool[] make_translates()
	{
		bool[] flags = new bool[BLOCK_TYPE_MAX + 1];
		for (int t = 0; t <= BLOCK_TYPE_MAX; t++)
			flags[t] = t == 0 || t == 20 || objects[t] || real_objs[t] || block_shape[t] != 0;
		return flags;
	}

	private static float[] make_block_hps()
	{
		float[] hps = new float[BLOCK_TYPE_MAX + 1];
		for (int i = 1; i <= BLOCK_TYPE_MAX; i++)
			hps[i] = 20;
		// The bottom layers (y 0-1) stay, or a boss's floor hits would dig out of the world.
		hps[7] = 256;
		return hps;
	}
}
