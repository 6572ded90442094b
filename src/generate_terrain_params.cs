/*
 * Holds inspector-set terrain generation settings and has no behaviour: field and chunk sizes, a
 * height value, feature toggles that all default off, a seed, five octave values and a ground
 * level.
 */
using System;
using UnityEngine;

[Serializable]
public class generate_terrain_params : MonoBehaviour
{
	public int fld_size = 1;

	public int chunk_h_size = 15;

    public int chunk_v_size = 4;

	public float p_height1 = 17;

    public bool is_put_plan_objs = false;
    public bool is_generate_sea = false;
    public bool is_generate_watch_tower = false;
    public bool is_generate_terrain = false;
    public bool is_generate_kusa = false;
    public bool is_generate_cave = false;
    public bool is_generate_tree = false;

	public int perlin_seed = 1;

	public int p_octave1 = 8;

	public int p_octave2 = 6;

	public int p_octave3 = 5;

	public int p_octave4 = 6;

	public int p_octave5 = 7;

	public int ground_level = 7;
}
