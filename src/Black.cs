/*
 * Fades a black full-screen GUITexture by tweening its alpha. OnUpdateAlpha receives each value,
 * and ignoretimescale keeps fades running while timeScale is 0.
 */
using UnityEngine;

public class Black : MonoBehaviour {
	
	public bool hideOnStart = false;
	
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		if(hideOnStart)
			SetAlpha(0, 1);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetAlpha(float a, float time)
	{
		// With time 0 the alpha is set at once, and the tween then starts from that new value.
		if(time == 0)
			guiTexture.color = new Color(0, 0, 0, a);
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", guiTexture.color.a, "to", a, "time", time, "easetype", iTween.EaseType.linear, "onupdate", "OnUpdateAlpha", "ignoretimescale", true));
	}
	
	public void OnUpdateAlpha(float a)
	{
		guiTexture.color = new Color(0, 0, 0, a);
	}
}
