/*
 * Builds and plays a material clip at runtime: alpha eases in over one second while the main
 * texture rotates a full 360 degrees every 1.8 seconds.
 */
using UnityEngine;

[RequireComponent (typeof (Animation))]
[System.Serializable]
public class MaterialAnimation : MonoBehaviour {
	
	
    public virtual void  Start ()
	{
		AnimationClip animationClip = new AnimationClip ();
		// Alpha eases from 0 to 1 over one second.
		animationClip.SetCurve (string.Empty, typeof(Material), "_Color.a", AnimationCurve.EaseInOut (0.0f, 0.0f, 1.0f, 1.0f));
		AnimationCurve curve = AnimationCurve.Linear (0.0f, 0.0f, 1.8f, 360.0f);
		// Loop wrapping restarts the rotation after 1.8 seconds, so the texture keeps spinning.
		curve.postWrapMode = WrapMode.Loop;
		animationClip.SetCurve (string.Empty, typeof(Material), "_MainTex.rotation", curve);
		animation.AddClip (animationClip, animationClip.name);
		animation.Play (animationClip.name);
	}
	
	
}
