using System;
using UnityEngine;

[Serializable]
public class RocketJs : MonoBehaviour
{
	public float Damage;

	public bool is_enemy_bullet;

	public float Radius;

	public float impulseForce;

	public float life = 3f;

	// The rocket is gone after its life.
	public virtual void Start()
	{
		Destroy(this.gameObject, this.life);
	}

	// It flies the way it was aimed at the speed of its push, and explodes at what it meets.
	public virtual void Update()
	{
		RaycastHit hit;
		float step = this.impulseForce * Time.deltaTime;
		if (this.tag != "other_shot" && Physics.Raycast(new Ray(this.transform.position, this.transform.forward), out hit, step))
		{
			this.transform.position = hit.point;
			this.explode();
		}
		else this.transform.position += this.transform.forward * step;
	}

	// What is within Radius takes the damage, falling off with distance (bodies as float[], the player
	// half of it with a shake); the blocks around take an explosion's damage.
	public virtual void explode()
	{
		Vector3 pos = this.transform.position;
		foreach (Collider col in Physics.OverlapSphere(pos, this.Radius))
		{
			float multi = 1 - Vector3.Distance(pos, col.transform.position) / this.Radius;
			if (col.rigidbody)
			{
				if (col.gameObject.layer != 29 && col.gameObject.layer != 15) col.gameObject.SendMessage("Damage", new float[] { multi * this.Damage }, SendMessageOptions.DontRequireReceiver);
				col.rigidbody.AddExplosionForce(this.impulseForce, pos, this.Radius, 0);
			}
			else if (col.GetComponent(typeof(vp_FPSController)))
			{
				vp_FPSCamera fps_cam = (vp_FPSCamera)col.GetComponentInChildren(typeof(vp_FPSCamera));
				if (fps_cam) fps_cam.DoBomb(multi * 0.5f);
				col.gameObject.SendMessage("Damage", multi * 0.5f * this.Damage, SendMessageOptions.DontRequireReceiver);
			}
		}
		Vector3 bl_pos = new Vector3(Mathf.Floor(pos.x), Mathf.Floor(pos.y), Mathf.Floor(pos.z));
		for (int x = -1; x <= 1; x++)
			for (int y = -1; y <= 1; y++)
				for (int z = -1; z <= 1; z++)
					if (x * x + y * y + z * z < 3) lordevan_mine_controller.chunk_damage(30, bl_pos + new Vector3(x, y, z));
		Destroy(this.gameObject);
	}
}
