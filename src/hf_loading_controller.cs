using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class hf_loading_controller : MonoBehaviour
{
	// The loading scene loads the level; once it is up, the network messages run again and the
	// level's objects hear OnNetworkLoadedLevel.
	public virtual IEnumerator Start()
	{
		DontDestroyOnLoad(this.gameObject);
		Application.LoadLevel("in_game");
		yield return null;
		Network.isMessageQueueRunning = true;
		foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
			go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
		Destroy(this.gameObject);
	}
}
