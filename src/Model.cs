using UnityEngine;

/// <summary>
/// Gives the country names of the country list to the other scripts.
/// </summary>
public class Model : MonoBehaviour {
	
	public static Model instance;
	public CountriesList countries;
	
	void Awake () {
		instance = this;
	}
	
	public string GetCountry(string name)
	{
		foreach(CountryBtn btn in countries.list)
		{
			if(btn.name == name)
				return btn.country;
		}
		return string.Empty;
	}
}
