using System;
using UnityEngine;

[Serializable]
public class lordevan_bullet_controller : MonoBehaviour
{
	public NetworkPlayer owner;

	public float Damage;
}
