using UnityEngine;

public class GUIResizer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Centres a full-screen GUI texture by offsetting its inset by half the screen.
		guiTexture.pixelInset = new Rect(-Screen.width/2f, -Screen.height/2f, Screen.width, Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
