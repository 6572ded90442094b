using System;
using UnityEngine;

[Serializable]
public class enemy_fire : MonoBehaviour
{
	public float damage;
}
