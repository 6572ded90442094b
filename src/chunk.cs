/*
 * Stores one cubic chunk of block ids, light values and optional damage counters in flat arrays
 * padded by one cell on each side, so each axis has size+2 cells. Coordinates are reduced modulo
 * size+2 and mapped y-major through toBlockIndex, which the light and damage arrays share.
 * setBlock writes a block and resets its light and damage, so allocate_damages has to run before
 * setBlock or inc_damage touch the damage array. scan_chunk_blocks turns the chunk's field and
 * chunk indices into world coordinates and writes block 8 into empty world neighbours of every
 * block 8 it finds.
 */
using System;
using UnityEngine;

[Serializable]
public class Chunk
{
	public Chunk(int sz, int _chx, int _chy, int _chz, int _f_x, int _f_z)
	{
		this.chx = _chx;
		this.chy = _chy;
		this.chz = _chz;
		this.f_x = _f_x;
		this.f_z = _f_z;
		this.size = sz;
		this.loaded = false;
		this.needBlockUpdate = false;
		this.needWaterUpdate = false;
		this.needItemUpdate = false;
		this.network_stats = 0;
		this.fld_copied = false;
		this.update_priority = 3;
		// Every array has (size+2)^3 cells; for size 16 that is 18*18*18 = 5832.
		this.blocks = new short[(this.size + 2) * (this.size + 2) * (this.size + 2)];
		this.lights = new byte[(this.size + 2) * (this.size + 2) * (this.size + 2)];
		for (int i = 0; i < this.blocks.Length; i++)
		{
			this.blocks[i] = 0;
		}
		for (int j = 0; j < this.lights.Length; j++)
		{
			this.lights[j] = 0;
		}
	}

	/// <summary>
	/// Left unallocated by the constructor; setBlock and inc_damage index this array, so this call
	/// must come first.
	/// </summary>
	public void allocate_damages()
	{
		this.damages = new byte[(this.size + 2) * (this.size + 2) * (this.size + 2)];
		for (int i = 0; i < this.damages.Length; i++)
		{
			this.damages[i] = 0;
		}
	}

	public byte inc_damage(int x, int y, int z, int p_damage)
	{
		// For size 16 a local x of 19 maps to 1.
		int index = this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2));
		// The sum is cast to byte, so it wraps past 255: 250 plus 10 stores 4.
		this.damages[index] = (byte)(this.damages[index] + p_damage);
		return this.damages[this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))];
	}

	public int toBlockIndex(int x, int y, int z)
	{
		// Layers are y, then rows z, then x; for size 16, (x=1, y=2, z=3) gives 2*324 + 3*18 + 1 =
		// 703.
		return y * (this.size + 2) * (this.size + 2) + z * (this.size + 2) + x;
	}

	public short getBlock(int x, int y, int z)
	{
		return this.blocks[this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))];
	}

	public byte getLight(int x, int y, int z)
	{
		return this.lights[this.toLightIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))];
	}

	public void setBlock(int x, int y, int z, int t)
	{
		this.blocks[this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))] = (short)t;
		// A block for which is_translate is true gets light 7, and any other block gets 0.
		if (!lordevan_block_util.is_translate(t))
		{
			this.lights[this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))] = 0;
		}
		else
		{
			this.lights[this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))] = 7;
		}
		// Placing any block clears its damage count.
		this.damages[this.toBlockIndex(x % (this.size + 2), y % (this.size + 2), z % (this.size + 2))] = 0;
	}

	/// <summary>
	/// Uses the same layout as toBlockIndex, so one index addresses a cell in both blocks and
	/// lights.
	/// </summary>
	public int toLightIndex(int x, int y, int z)
	{
		return y * (this.size + 2) * (this.size + 2) + z * (this.size + 2) + x;
	}

	public void scan_chunk_blocks()
	{
		// The world origin is the field offset (f_x * CHUNKSZ * CHUNKMAX) plus the chunk offset
		// (chx * CHUNKSZ). The loops cover the padding cells too, from 0 to size+1 on each axis.
		int origin_x = this.f_x * MyField.CHUNKSZ * MyField.CHUNKMAX + this.chx * MyField.CHUNKSZ;
		int origin_y = this.chy * MyField.CHUNKSZ;
		int origin_z = this.f_z * MyField.CHUNKSZ * MyField.CHUNKMAX + this.chz * MyField.CHUNKSZ;
		for (int i = 0; i < this.size + 2; i++)
		{
			for (int j = 0; j < this.size + 2; j++)
			{
				for (int k = 0; k < this.size + 2; k++)
				{
					// Only block id 8 spreads. It checks -x, -z, +x, +z and -y but not +y, and
					// fills a neighbour only when the world reports 0 there.
					if (this.blocks[this.toBlockIndex(j, i, k)] == 8)
					{
						// The neighbour is looked up in the world by its world coordinates, as
						// chunk_set_block writes it.
						if (MyField.getBlock(j + origin_x - 1, i + origin_y, k + origin_z) == 0)
						{
							lordevan_mine_controller.chunk_set_block(8, j + origin_x - 1, i + origin_y, k + origin_z, false);
						}
						if (MyField.getBlock(j + origin_x, i + origin_y, k + origin_z - 1) == 0)
						{
							lordevan_mine_controller.chunk_set_block(8, j + origin_x, i + origin_y, k + origin_z - 1, false);
						}
						if (MyField.getBlock(j + origin_x + 1, i + origin_y, k + origin_z) == 0)
						{
							lordevan_mine_controller.chunk_set_block(8, j + origin_x + 1, i + origin_y, k + origin_z, false);
						}
						if (MyField.getBlock(j + origin_x, i + origin_y, k + origin_z + 1) == 0)
						{
							lordevan_mine_controller.chunk_set_block(8, j + origin_x, i + origin_y, k + origin_z + 1, false);
						}
						if (MyField.getBlock(j + origin_x, i + origin_y - 1, k + origin_z) == 0)
						{
							lordevan_mine_controller.chunk_set_block(8, j + origin_x, i + origin_y - 1, k + origin_z, false);
						}
					}
				}
			}
		}
	}

	public short[] blocks;

	public byte[] lights;

	public byte[] damages;

	public int size;

	public bool loaded;

	public bool needBlockUpdate;

	public bool needWaterUpdate;

	public bool needItemUpdate;

	public int network_stats;

	public bool fld_copied;

	public int f_x;

	public int f_z;

	public int chx;

	public int chy;

	public int chz;

	public GameObject block_obj;

	public GameObject item_obj;

	public GameObject water_obj;

	public int update_priority;
}
