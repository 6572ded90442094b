/*
 * Pickup that, unless persistent, sits at height 1.5 and expires after 10 seconds; on trigger
 * contact it applies its effect by item_type and, if not persistent, removes itself, through
 * Network.Destroy when connected and plain Destroy offline.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_item : MonoBehaviour
{
	public int item_type;
	public bool is_persistent;
	private float destroy_time;
	
	public hf_item()
	{
		this.destroy_time = 10.0f;
	}

	public virtual void Start()
	{
		if (this.is_persistent) {
			return;
		}
		Vector3 pos = this.transform.position;
		pos.y = 1.5f;
		this.transform.position = pos;
		this.destroy_time = 10.0f;
	}
	
	public virtual void Update()
	{
		if (this.is_persistent) {
			return;
		}
		this.destroy_time -= Time.deltaTime;
		// Clients only count down; removal is left to the server or an offline game.
		if ((!Network.isClient) && (this.destroy_time <= 0)) {
			this.destroy_item();
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (this.item_type == 1) {
			other.gameObject.SendMessage("boost_speed", SendMessageOptions.DontRequireReceiver);
		}
		else if (this.item_type == 2) {
			Debug.Log("SHIELD!!!!");
		}
		else if (this.item_type == 3) {
			Debug.Log("Random item!!!!");
			other.gameObject.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
			// Flooring a value in 0 to 4.99 yields an index 0 to 4.
			float item_index = Mathf.Floor(UnityEngine.Random.Range(0f, 4.99f));
			hf_racing_item_button.SP.set_item_sprite((int)item_index);
		}
		
		if (!this.is_persistent) {
			this.destroy_item();
		}
	}
	
	public virtual void destroy_item()
	{
		if (Network.peerType == NetworkPeerType.Disconnected) {
			UnityEngine.Object.Destroy(this.gameObject);
		}
		
		else {
			Network.Destroy(this.gameObject);
		}
	}
}
