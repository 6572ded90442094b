using System;
using UnityEngine;

// The player's side of a level: health out of 100, death and respawn, cures and the speed item.
[Serializable]
public class lordevan_player_status : MonoBehaviour
{
	public float health = 100f;

	// A hit lowers the health; at 0 the player dies, once (in edit mode, respawns at once). A dead player takes no hits.
	public virtual void Damage(float p_damage)
	{
		if (lordevan_mine_controller.player_cont_comp.is_dead) return;
		this.set_health(this.health - p_damage);
		if (this.health > 0) return;
		// In edit mode the player is back at the start at once, with no ticket lost.
		if (FmStatSharp.is_edit_mode)
		{
			lordevan_mine_controller.SP.self_player_dead_in_edit_mode();
			return;
		}
		lordevan_mine_controller.player_cont_comp.is_dead = true;
		lordevan_mine_controller.SP.self_player_dead(true);
		lordevan_mine_controller.SP.killed_by(Network.player);
	}

	public virtual void Cure(int p_amount)
	{
		this.set_health(this.health + p_amount);
	}

	// Sent every physics step inside a cure zone.
	public virtual void OnCureZone()
	{
		this.set_health(this.health + 0.2f);
	}

	public virtual void respawn(Vector3 p_pos)
	{
		this.transform.position = p_pos;
		this.set_health(100f);
	}

	public virtual void start_from_respawn()
	{
		lordevan_mine_controller.player_cont_comp.is_dead = false;
	}

	// The speed item doubles the controller's acceleration for ten seconds.
	public virtual void boost_speed()
	{
		if (!this.IsInvoking("end_boost")) lordevan_mine_controller.player_cont_comp.MotorAcceleration *= 2f;
		this.CancelInvoke("end_boost");
		this.Invoke("end_boost", 10f);
	}

	public virtual void end_boost()
	{
		lordevan_mine_controller.player_cont_comp.MotorAcceleration /= 2f;
	}

	// The health, kept within 0 and 100, goes to the gauge here and to the other players online.
	public virtual void set_health(float p_health)
	{
		this.health = Mathf.Min(100f, Mathf.Max(0f, p_health));
		lordevan_mine_controller.SP.rpc_player_health(this.health / 100f, Network.player);
		if (Network.peerType != NetworkPeerType.Disconnected) lordevan_mine_controller.SP.networkView.RPC("rpc_player_health", RPCMode.Others, this.health / 100f, Network.player);
	}
}
