/*
 * Switches menus by activating exactly one of pause, game over, rating list and in-game. It places
 * the side anchors at the screen edges and opens or closes the next-level popup through its
 * animator states.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	
	public GameObject pauseMenu;
	public GameObject gameOverMenu;
	public GameObject rateListMenu;
	public GameObject gameMenu;
	public Transform leftSide;
	public Transform rightSide;
	public Camera cam;
	public Animator nextLevelPopup;
	
	// Use this for initialization
	void Start () {
		// orthographicSize is half the view height in world units, and scaling it by width/height
		// gives half the width. With size 5 on 1280x720, the sides sit at x = ±8.89.
		leftSide.localPosition = Vector3.left * cam.orthographicSize/Screen.height*Screen.width;
		rightSide.localPosition = Vector3.right * cam.orthographicSize/Screen.height*Screen.width;
	}
	
	public void OpenPauseMenu()
	{
		pauseMenu.SetActive(true);
		gameOverMenu.SetActive(false);
		rateListMenu.SetActive(false);
		gameMenu.SetActive(false);
	}
	
	public void OpenGameMenu()
	{
		pauseMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		rateListMenu.SetActive(false);
		gameMenu.SetActive(true);
	}
	
	public void OpenGameOverMenu()
	{
		pauseMenu.SetActive(false);
		gameOverMenu.SetActive(true);
		rateListMenu.SetActive(false);
		gameMenu.SetActive(false);
	}
	
	public void OpenRateListMenu()
	{
		pauseMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		rateListMenu.SetActive(true);
		gameMenu.SetActive(false);
	}
	
	public void OnNextLevel()
	{
		nextLevelPopup.gameObject.SetActive(true);
		nextLevelPopup.Play("open");
	}
	
	public void OnNextLevelClose()
	{
		nextLevelPopup.Play("close");
		// Invoke by name deactivates the popup one second after "close" starts.
		Invoke("HidePopup", 1f);
	}
	
	private void HidePopup()
	{
		nextLevelPopup.gameObject.SetActive(false);
	}
}
