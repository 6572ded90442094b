/*
 * While a collider stays in this trigger, sends OnCureZone to its GameObject every physics step.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_cure_zone : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerStay(Collider other)
	{
		other.gameObject.SendMessage("OnCureZone", SendMessageOptions.DontRequireReceiver);
	}
}
