/*
 * Destructible box that takes hp from Damage and expires after 30 seconds, both applied only on a
 * server or offline. At zero hp it spawns a shield or speed pickup, then removes itself; on a
 * server the pickup gets a new view ID passed with its type and position to send_put_item.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_item_box : MonoBehaviour
{
	private float destroy_time;
	private float hp;
	
	public hf_item_box()
	{
		// Start overwrites these, so the 30-second lifetime applies.
		this.destroy_time = 10.0f;
		this.hp = 20.0f;
	}

	public virtual void Start()
	{
		this.hp = 20.0f;
		this.destroy_time = 30.0f;
	}
	
	public virtual void Update()
	{
		this.destroy_time -= Time.deltaTime;
		if ((!Network.isClient) && (this.destroy_time <= 0)) {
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
	
	public virtual void Damage(float[] @params)
	{
		if (!Network.isClient) {
			// The damage amount is the array's first element.
			this.hp -= @params[0];
			if (this.hp <= 0) {
				this.put_item();
				this.destroy_item();
			}
		}
	}
	
	public virtual void put_item()
	{
		GameObject item_obj = null;
		
		float rand = UnityEngine.Random.Range(0f, 1f);
		// Above 0.5 gives a shield pickup, otherwise speed, about even odds.
		if (rand > 0.5f) {
			item_obj = (GameObject)UnityEngine.Object.Instantiate(lordevan_mine_controller.SP.i_prefabItemShield, this.transform.position, Quaternion.identity);
		}
		else {
			item_obj = (GameObject)UnityEngine.Object.Instantiate(lordevan_mine_controller.SP.i_prefabItemSpeed, this.transform.position, Quaternion.identity);
		}
		
		if (Network.isServer) {
			NetworkViewID viewID = Network.AllocateViewID();
			item_obj.networkView.viewID = viewID;			
			
			hf_item item_c = (hf_item)item_obj.GetComponent("hf_item");						
			lordevan_mine_controller.SP.send_put_item(item_c.item_type, item_obj.transform.position, viewID);
		}
	}
}
