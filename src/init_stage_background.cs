/*
 * On Start, when this instance is the server or offline, it picks a stage background from
 * FmStatSharp.stage_background_index, or index 0 in edit mode. It applies the fog colour and sky
 * material at that index from the parallel arrays, which must each have an entry at that index.
 */
using System;
using UnityEngine;

[System.Serializable]
public class init_stage_background : MonoBehaviour
{
	public string[] background_scenes;
	public LightProbes[] light_probe_objs;
	public Texture2D[] light_map_fars;
	public Texture2D[] light_map_nears;
	public GameObject sky_obj;
	public Color[] fog_colors;
	public string[] sky_materials_r;
	public virtual void Start()
	{
		// Network clients skip this, so only the server or a single-player game sets the
		// background.
		if (Network.isServer || Network.peerType == NetworkPeerType.Disconnected)
		{
			if (FmStatSharp.is_edit_mode)
			{
				FmStatSharp.stage_background_index = 0;
			}
			this.set_background(FmStatSharp.stage_background_index);
		}
	}
	public virtual void Update()
	{
	}
	public virtual void set_background(int index)
	{
		// The fog takes the colour of the background's index.
		RenderSettings.fogColor = this.fog_colors[index];
		// A null entry keeps the sky object's current material. Otherwise the material is loaded
		// from a "materials/" folder under Resources.
		if (this.sky_materials_r[index] != null)
		{
			this.sky_obj.renderer.material = (Material)Resources.Load("materials/" + this.sky_materials_r[index], typeof(Material));
		}
	}
}
