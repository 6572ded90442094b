using System;
using UnityEngine;

[Serializable]
public class CharaMeshManager : MonoBehaviour
{
	// The character's six body parts, each drawn with the skin chosen for it.
	public SkinnedMeshRenderer[] part_renderers = new SkinnedMeshRenderer[0];

	public virtual void change_skin(int p_skin_0, int p_skin_1, int p_skin_2, int p_skin_3, int p_skin_4, int p_skin_5)
	{
		int[] skins = new int[] { p_skin_0, p_skin_1, p_skin_2, p_skin_3, p_skin_4, p_skin_5 };
		for (int i = 0; i < this.part_renderers.Length && i < skins.Length; i++)
			this.part_renderers[i].material = lordevan_material_manager.SP.chara_skins[skins[i]];
	}
}
