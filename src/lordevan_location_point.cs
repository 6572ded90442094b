/*
 * Holds an id and a name for a location point. It has no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class lordevan_location_point : MonoBehaviour {
	public int location_id;
	public string location_name;

	public virtual void Start () {
	}
	public virtual void Update () {
	}
}
