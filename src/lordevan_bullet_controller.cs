/*
 * A bullet that moves speed units per second through enemy_fire.fly, hurting the player or a
 * satellite it meets by Damage.
 */
using System;
using UnityEngine;

[Serializable]
public class lordevan_bullet_controller : MonoBehaviour
{
	public NetworkPlayer owner;

	public float Damage;

	public float speed = 30f;

	public float life = 2f;

	// The bullet is gone after its life.
	public virtual void Start()
	{
		Destroy(this.gameObject, this.life);
	}

	public virtual void Update()
	{
		enemy_fire.fly(this.gameObject, this.speed, this.Damage);
	}
}
