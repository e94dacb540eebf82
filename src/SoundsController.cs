using UnityEngine;

public class SoundsController : MonoBehaviour {
	public AudioSource goal;
	public AudioSource kick;
	public AudioSource firekick;
	public AudioSource click;
	public AudioSource mainBg;
	public AudioSource menuMusicBg;
	public static SoundsController instance;
	// Use this for initialization
	void Awake () 
	{
		// The last instance to wake replaces the reference; earlier ones are not destroyed.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void StopMain()
	{
		mainBg.Stop ();
	}
}
