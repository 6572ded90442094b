// Stands in for the first-person kit (a third-party asset): the members of its camera, weapon
// shooter, controller, bullet and muzzle flash that the game calls. The camera, shooter and
// controller keep their values; a bullet hits what its ray meets, a muzzle flash shows and fades.
using System.Collections.Generic;
using UnityEngine;

public class vp_FPSCamera : MonoBehaviour
{
	public List<GameObject> m_Weapons = new List<GameObject>();
	public float shake;

	// An explosion nearby shakes the view by this much.
	public virtual void DoBomb(float force)
	{
		shake += force;
	}
}

public class vp_FPSShooter : MonoBehaviour
{
	public bool is_own;
	public int weapon_id;
	public int AmmoMaxCount;
}

public class vp_FPSController : MonoBehaviour
{
	public Vector3 init_pos;
	public bool is_riding_titan;
	public bool is_dead;
	public float MotorAcceleration = 0.18f;
}

public class vp_Bullet : MonoBehaviour
{
	public float damage;
	public float damage2;
	public NetworkPlayer owner;
	public int weapon_id;
	public float Range = 100f;

	// Made, it casts a ray forward: what it meets takes its damage as the game's BulletMes (of the
	// game's assembly, built after this one); then it is gone.
	public virtual void Start()
	{
		RaycastHit hit;
		if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, Range))
			hit.collider.SendMessage("Damage", System.Activator.CreateInstance(System.Type.GetType("BulletMes, Assembly-CSharp"), owner, weapon_id, damage, hit.point), SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}

public class vp_MuzzleFlash : MonoBehaviour
{
	public float FadeSpeed = 5f;
	public float alpha;

	// A shot shows the flash at full strength; it fades out over the next frames.
	public virtual void Shoot()
	{
		alpha = 1f;
	}

	public virtual void Update()
	{
		alpha = Mathf.Max(0f, alpha - FadeSpeed * Time.deltaTime);
	}
}
