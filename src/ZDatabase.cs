/*
 * The shared store for saved values: each WriteEnc overload writes PlayerPrefs by value type, and
 * ReadEncFloat returns p_default when the key has no saved float.
 */
using System;
using UnityEngine;

[Serializable]
public class ZDatabase : MonoSingleton<ZDatabase>
{
	public virtual void WriteEnc(string p_key, int p_value)
	{
		PlayerPrefs.SetInt(p_key, p_value);
	}

	public virtual void WriteEnc(string p_key, float p_value)
	{
		PlayerPrefs.SetFloat(p_key, p_value);
	}

	public virtual void WriteEnc(string p_key, string p_value)
	{
		PlayerPrefs.SetString(p_key, p_value);
	}

	public virtual float ReadEncFloat(string p_key, float p_default)
	{
		return PlayerPrefs.GetFloat(p_key, p_default);
	}
}
