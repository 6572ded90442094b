/*
 * Builds an animation clip at runtime that slides the object along local x from 0 to 10 over 3
 * seconds and, at 1 second, fires an event that spawns prefab at the object's current position and
 * rotation.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent (typeof (Animation))]
public class AnimationEventTest : MonoBehaviour {
	
	
	public GameObject prefab;
	
    public virtual void  Start ()
	{
		AnimationClip animationClip = new AnimationClip ();
		AnimationCurve curve = AnimationCurve.EaseInOut (0.0f, 0.0f, 3.0f, 10.0f);
		animationClip.SetCurve (string.Empty, typeof(Transform), "m_LocalPosition.x", curve);
		AnimationEvent animationEvent = new AnimationEvent ();
		animationEvent.time = 1.0f;
		// The event finds its handler by method name, so renaming InstantiateParticle stops the
		// spawn.
		animationEvent.functionName = "InstantiateParticle";
		animationClip.AddEvent (animationEvent);
		
		animation.AddClip (animationClip, "test");
		animation.Play ("test");
	}
	
	
    public virtual  void  InstantiateParticle ( AnimationEvent animEvent  )
	{
		UnityEngine.Object.Instantiate (prefab, transform.position, transform.rotation);
	}
	
}
