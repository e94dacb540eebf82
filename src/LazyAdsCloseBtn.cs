/*
 * Close button that hides the ad overlay when clicked.
 */
using UnityEngine;

public class LazyAdsCloseBtn : MonoBehaviour 
{
	public LazyAdsCarusel mainController;
	
	void OnMouseDown()
	{
		mainController.Hide();
	}
}
