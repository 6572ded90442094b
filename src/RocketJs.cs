using System;
using UnityEngine;

[Serializable]
public class RocketJs : MonoBehaviour
{
	public float Damage;

	public bool is_enemy_bullet;

	public float Radius;

	public float impulseForce;
}
