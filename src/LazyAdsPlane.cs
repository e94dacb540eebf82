/*
 * Clickable ad image that opens the current ad's link.
 */
using UnityEngine;

public class LazyAdsPlane : MonoBehaviour 
{
	public Renderer quad;
	public LazyAdsCarusel mainController;
	
	void OnMouseDown()
	{
		mainController.OpenAdsUrl();
	}
}
