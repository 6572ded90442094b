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

	// It flies the way it was aimed; what it meets stops it, and the player or a satellite takes its damage.
	public virtual void Update()
	{
		RaycastHit hit;
		float step = this.speed * Time.deltaTime;
		if (this.tag != "other_shot" && Physics.Raycast(new Ray(this.transform.position, this.transform.forward), out hit, step))
		{
			if (hit.transform.tag == "Player" || hit.transform.tag == "satellite") hit.transform.SendMessage("Damage", this.Damage);
			Destroy(this.gameObject);
		}
		else this.transform.position += this.transform.forward * step;
	}
}
