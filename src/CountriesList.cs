/*
 * Ordered country buttons that CountryChooser steps through and snaps to.
 */
using UnityEngine;

public class CountriesList : MonoBehaviour {
	
	public CountryBtn[] list;
	
}
