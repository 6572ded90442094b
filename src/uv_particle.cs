/*
 * Looks up this object's ParticleSystem into comp on Start; nothing else runs.
 */
using UnityEngine;

[System.Serializable]
public class uv_particle : MonoBehaviour {

	public ParticleSystem comp;
	
	public virtual void Start() {
		comp = (ParticleSystem)GetComponent("ParticleSystem");
	}
	
	public virtual void Update () {
	}
}
