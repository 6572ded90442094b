// Stands in for the first-person kit (a third-party asset): the members of its camera, weapon
// shooter and controller that the game calls. Nothing is simulated; each keeps its values.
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
}
