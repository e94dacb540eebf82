/*
 * Plays the animator's "hit" state on any collision.
 */
using UnityEngine;

public class Defender : MonoBehaviour {
	
	public Animator animator;
	
	void OnCollisionEnter(Collision collision)
	{
		animator.Play("hit");
	}
}
