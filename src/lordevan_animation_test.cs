/*
 * Drives an Animator from keyboard input and clears its flags once the matching states play. Keys
 * set Speed or raise is_attack and is_hit; Update then watches base layer 0 and, when present,
 * layer 1 to reset those bools, so they act as one-shot triggers.
 */
using UnityEngine;
using System;

[Serializable]
public class lordevan_animation_test : MonoBehaviour {

	public Animator animator;
	public AnimatorStateInfo baseCurrentState;
	public AnimatorStateInfo baseNextState;
	public AnimatorStateInfo otherMovesCurrentState;


    public virtual void Start ()
	{
		animator = (Animator)GetComponent("Animator");

		// Layer 1 gets full weight so its attack and hit moves blend over the base layer.
		if(animator.layerCount>1)
			animator.SetLayerWeight(1,1f);
	}


    public virtual void Update ()
	{
		baseCurrentState = animator.GetCurrentAnimatorStateInfo(0);
		baseNextState = animator.GetNextAnimatorStateInfo(0);

		if(animator.layerCount>1)
		otherMovesCurrentState = animator.GetCurrentAnimatorStateInfo(1);


		if(Input.GetKeyDown(KeyCode.W))
			animator.SetFloat("Speed", 0.5f);

		if(Input.GetKeyDown(KeyCode.S))
			animator.SetFloat("Speed", 0.0f);
		
		if(Input.GetKeyDown(KeyCode.F))
		{
			animator.SetInteger("attack_type", 0);
			animator.SetBool("is_attack", true);
		}

		if(Input.GetKeyDown(KeyCode.V))
		{
			animator.SetInteger("attack_type", 1);
			animator.SetBool("is_attack", true);
		}

		if(Input.GetKeyDown(KeyCode.B))
		{
			animator.SetInteger("attack_type", 2);
			animator.SetBool("is_attack", true);
		}

		if(Input.GetKeyDown(KeyCode.G))
			animator.SetBool("is_hit", true);

		if(baseCurrentState.IsName("Base.Walk") || baseCurrentState.IsName("Base.slow_walk"))
		{
			// Checking Jump stops a second press from adding another upward impulse before the
			// jump begins.
			if(Input.GetKeyDown(KeyCode.Space) && !animator.GetBool("Jump"))
			{
				animator.SetBool("Jump", true);
				rigidbody.AddForce(Vector3.up*280);
			}
		}
		else if(baseCurrentState.IsName("Base.Jump"))
		{
			//Jump to Idle
			if(!animator.IsInTransition(0))
				animator.SetBool("Jump", false);
		}


		// Resetting only after the hit state is reached lets the transition see the flag first.
		if(otherMovesCurrentState.IsName("OtherMoves.hit"))
			animator.SetBool("is_hit", false);

		if(otherMovesCurrentState.IsName("OtherMoves.attack") || baseCurrentState.IsName("Base.jump_attack") || baseCurrentState.IsName("Base.roaring"))
			animator.SetBool("is_attack", false);
	}

}
