using UnityEngine;

/// <summary>
/// Turns the camera smoothly toward the newest ball while it is not locked.
/// </summary>
public class SmoothLookAtCS : MonoBehaviour {
	
	public bool isLocked;
	public float damping = 6f;
	
	void LateUpdate () {
		if(isLocked || !Ball.instance)
			return;
		Vector3 angles = transform.eulerAngles;
		transform.LookAt(Ball.instance.transform);
		transform.eulerAngles = Vector3.Lerp(angles, transform.eulerAngles, Time.deltaTime * damping);
	}
}
