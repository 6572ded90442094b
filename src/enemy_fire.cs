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

	// It flies the way it was aimed; what it meets puts it out, and the player or a satellite takes its damage.
	public virtual void Update()
	{
		RaycastHit hit;
		float step = this.speed * Time.deltaTime;
		if (this.tag != "other_shot" && Physics.Raycast(new Ray(this.transform.position, this.transform.forward), out hit, step))
		{
			if (hit.transform.tag == "Player" || hit.transform.tag == "satellite") hit.transform.SendMessage("Damage", this.damage);
			Destroy(this.gameObject);
		}
		else this.transform.position += this.transform.forward * step;
	}
}
