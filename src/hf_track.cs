/*
 * Holds an end_point object set in the Inspector; it has no behaviour of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class hf_track : MonoBehaviour
{
	public GameObject end_point;
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
}
