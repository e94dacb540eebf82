using UnityEngine;

/// <summary>
/// Moves the keeper: back to his place, a dive toward the ball's x, or a jump up.
/// </summary>
public class GoalkeeperAI : MonoBehaviour {
	
	public Animator animator;
	private Vector3 startPosition;
	
	void Awake () {
		startPosition = transform.position;
	}
	
	public void Waiting()
	{
		transform.position = startPosition;
		animator.Play("idle");
	}
	
	public void JumpLeft(float x)
	{
		animator.Play("jumpLeft");
		Dive(x);
	}
	
	public void JumpRight(float x)
	{
		animator.Play("jumpRight");
		Dive(x);
	}
	
	public void JumpUp()
	{
		animator.Play("jumpUp");
		iTween.MoveBy(gameObject, iTween.Hash("y", 1, "time", 0.5f));
	}
	
	private void Dive(float x)
	{
		iTween.MoveTo(gameObject, new Vector3(x, startPosition.y, startPosition.z), 0.5f);
	}
}
