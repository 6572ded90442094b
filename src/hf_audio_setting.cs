/*
 * On start, mutes all audio when DataController.data_sound is 0 and sets full volume otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_audio_setting : MonoBehaviour
{
	public virtual void Start()
	{
		if (DataController.data_sound == 0)
			AudioListener.volume = 0;
		else
			AudioListener.volume = 1;
	}

	public virtual void Update()
	{
	}
}
