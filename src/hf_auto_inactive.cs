/*
 * Deactivates its GameObject time seconds after each enable, with OnEnable restarting the
 * countdown; a time of zero or less never deactivates it.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_auto_inactive : MonoBehaviour
{
	public float time = 3;

	private float current_time;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!(current_time <= 0))
		{
			current_time -= Time.deltaTime;
			if (!(current_time > 0))
				gameObject.SetActive(false);
		}
	}

	public virtual void OnEnable()
	{
		current_time = time;
	}
}
