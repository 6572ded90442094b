using System;
using UnityEngine;

[Serializable]
public class enemy_fire : MonoBehaviour
{
	public float damage;

	public float speed = 10f;

	public float life = 3f;

	// The fire is gone after its life.
	public virtual void Start()
	{
		Destroy(this.gameObject, this.life);
	}

	public virtual void Update()
	{
		enemy_fire.fly(this.gameObject, this.speed, this.damage);
	}

	// A shot flies the way it was aimed; what it meets stops it, and the player or a satellite takes
	// its damage. Another peer's copy (tagged "other_shot") only flies.
	public static void fly(GameObject p_shot, float p_speed, float p_damage)
	{
		RaycastHit hit;
		Transform t = p_shot.transform;
		float step = p_speed * Time.deltaTime;
		if (p_shot.tag != "other_shot" && Physics.Raycast(new Ray(t.position, t.forward), out hit, step))
		{
			if (hit.transform.tag == "Player" || hit.transform.tag == "satellite") hit.transform.SendMessage("Damage", p_damage);
			Destroy(p_shot);
		}
		else t.position += t.forward * step;
	}
}
