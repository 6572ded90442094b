/*
 * Builds a two-bone skinned quad in code and animates it. The 2-by-5 quad has its bottom vertices
 * bound fully to a child bone named Lower and its top vertices to Upper; a clip then pushes Lower
 * along z and back, so the bottom edge swings while the top stays put.
 */
using UnityEngine;
using System;

[Serializable]
public class ProceduralSkinnedMesh : MonoBehaviour {
    public virtual void  Start ()
	{
		// Create the animation
		gameObject.AddComponent (typeof(Animation));
		gameObject.AddComponent (typeof(SkinnedMeshRenderer));
		SkinnedMeshRenderer skin = (SkinnedMeshRenderer)GetComponent (typeof(SkinnedMeshRenderer));
		
		
		// Now create the mesh itself
		Mesh mesh = new Mesh ();
		
		// Indices 0 and 1 form the bottom edge at y 0, and 2 and 3 the top edge at y 5.
		mesh.vertices = new Vector3[] {new Vector3 (- 1, 0, 0), new Vector3 (1, 0, 0), new Vector3 (- 1, 5, 0), new Vector3 (1, 5, 0)};
		mesh.uv = new Vector2[] {new Vector2 (0, 0), new Vector2 (1, 0), new Vector2 (0, 1), new Vector2 (1, 1)};
		mesh.triangles = new int[] {0, 1, 2, 1, 3, 2};
		mesh.RecalculateNormals ();
		
		skin.material = new Material (Shader.Find ("Diffuse"));
		
		BoneWeight[] weights = new BoneWeight[4];
		
		// Hook vertices to bones
		weights [0].boneIndex0 = 0;
		weights [0].weight0 = 1.0f;
		weights [1].boneIndex0 = 0;
		weights [1].weight0 = 1.0f;
		weights [2].boneIndex0 = 1;
		weights [2].weight0 = 1.0f;
		weights [3].boneIndex0 = 1;
		weights [3].weight0 = 1.0f;
		
		mesh.boneWeights = weights;
		
		// Setup the bones used for skinning
		Transform[] bones = new Transform[2];
		Matrix4x4[] bindPoses = new Matrix4x4[2];
		
		// Setup the root bone
		bones [0] = new GameObject ("Lower").transform;
		bones [0].parent = transform;
		bones [0].localRotation = Quaternion.identity;
		bones [0].localPosition = Vector3.zero;
		// The bind pose maps mesh space into the bone's space at setup, so a bone that has not
		// moved leaves its vertices where they are.
		bindPoses [0] = bones [0].worldToLocalMatrix * transform.localToWorldMatrix;
		// Setup the upper bone
		bones [1] = new GameObject ("Upper").transform;
		bones [1].parent = transform;
		bones [1].localRotation = Quaternion.identity;
		bones [1].localPosition = new Vector3 (0, 5, 0);
		bindPoses [1] = bones [1].worldToLocalMatrix * transform.localToWorldMatrix;
		mesh.bindposes = bindPoses;
		skin.bones = bones;
		skin.sharedMesh = mesh;
		
		// Create a movement animation for the lower bone
		AnimationCurve curve = new AnimationCurve ();
		curve.keys = new Keyframe[] {new Keyframe (0, 0, 0, 0), new Keyframe (1, 3, 0, 0), new Keyframe (2, 0, 0, 0)};
		AnimationClip animationClip = new AnimationClip ();
		// The path names the Lower child, so it must match bone 0's name; z goes 0, then 3 at 1
		// second, then back to 0 at 2 seconds.
		animationClip.SetCurve ("Lower", typeof(Transform), "m_LocalPosition.z", curve);
		
		animation.AddClip (animationClip, "test");
		animation.Play ("test");
	}
}
