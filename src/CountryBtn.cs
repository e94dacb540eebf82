using UnityEngine;

/// <summary>
/// Carries a country string; clicks do nothing.
/// </summary>
public class CountryBtn : MonoBehaviour {
	
	public string country;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown()
	{
	}
	
}
