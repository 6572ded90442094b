/*
 * Static map path and edit chunk sizes shared between scenes.
 */
using System;
using UnityEngine;

[Serializable]
public class FmStatManager
{
	public static string current_fm_file_path = string.Empty;

	public static int map_edit_chunk_wsize = 3;

	public static int map_edit_chunk_vsize = 2;
}
