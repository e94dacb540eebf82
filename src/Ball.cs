using UnityEngine;

public class Ball : MonoBehaviour {
		
	/// <summary>
	/// The last Ball to wake becomes the static instance.
	/// </summary>
	public static Ball instance;
	
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
