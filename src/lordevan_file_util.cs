using System;
using System.IO;
using UnityEngine;

[Serializable]
public class lordevan_file_util
{
	public static byte[] LoadBytes(string p_path)
	{
		return File.ReadAllBytes(p_path);
	}

	// The name of the first file in p_dir ending in p_ext, or "" when there is none.
	public static string get_ext_file_in_dir(string p_dir, string p_ext)
	{
		if (!Directory.Exists(p_dir)) return string.Empty;
		foreach (string file in Directory.GetFiles(p_dir))
			if (file.EndsWith(p_ext)) return Path.GetFileName(file);
		return string.Empty;
	}
}
