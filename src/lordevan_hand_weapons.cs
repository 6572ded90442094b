/*
 * Applies the chosen character skin to each listed hand mesh at start, using the fourth entry of
 * GameParams.GetSkinInd as the index into chara_skins.
 */
using System;
using UnityEngine;

[Serializable]
public class lordevan_hand_weapons : MonoBehaviour
{
	public virtual void Start()
	{
		int[] skinInd = GameParams.GetSkinInd();
		foreach (GameObject skin_obj in this.hand_skin_objs)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)skin_obj.GetComponent(typeof(SkinnedMeshRenderer));
			// Assigning sharedMaterial changes the material asset that every renderer using it
			// shares.
			skinnedMeshRenderer.sharedMaterial = lordevan_material_manager.SP.chara_skins[skinInd[3]];
		}
	}

	public virtual void Update()
	{
	}

	public GameObject[] hand_skin_objs;
}
