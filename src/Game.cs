/*
 * Runs the penalty-kick loop. Each level gives three kicks from its distance with random wind, and
 * an upward swipe launches the ball. FixedUpdate judges goal or miss, and Restart, 4 s later,
 * moves to the next kick or level. Consecutive goals bring a fire ball and a score multiplier; a
 * level without goals, or no level left, ends the game. The class also drives the camera, shadow,
 * goalkeeper, defenders, menus, pause through timeScale and AdmobManager calls.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {
	
	/// <summary>
	/// A new ball is instantiated for every kick; a previous fire ball only has its emitters turned
	/// off.
	/// </summary>
	private GameObject ball;
	public Transform shadow;
	
	public Transform wall;
	public Transform goalZone;
	public Transform missZone;
	
	public TextLabel windTF;
	public SpriteRenderer windIco;
	public Sprite windSprite;
	public Sprite windSpriteR;
	public Sprite noWindSprite;
	/// <summary>
	/// Signed wind: positive uses windSprite and pushes the ball toward +x.
	/// </summary>
	public float wind;

	public GameObject goal;
	public GameObject fail;
	public Transform goalLeftMax;
	public Transform goalRightMax;
	
	/// <summary>
	/// One indicator per kick, indexed by kickCount, reset to gray on each new level.
	/// </summary>
	public SpriteRenderer[] goals;
	public GameObject ballPrefab;
	public GameObject ballFirePrefab;
	public TextLabel levelText;
	public TextLabel scoreText;
	public GUINotifications notifications;
	public GameObject blackPrefab;
	private GameObject black;
	public GameObject pauseMenu;
	public GameObject gameMenu;
	public GameCompleteScreen gameOverMenu;
	public TextLabel xFactorTF;
	public SoundsController sounds;
	public SmoothLookAtCS cameraScript;
	private int kickCount;
	public GUIController guiMenusController;
	public SaveScore saveScore;
	public GoalkeeperAI goalKeeper;
	public Transform defenders;
	
	private Vector3 startMousePos;
	private bool isMouseDown;
	private bool isBallKicked;
	private float kickMaxHor = 150; //роляет диапазон пооворота ворты влево или вправо
	public Transform ballStartPos;
	public float startBallY = -0.3f;
	
	private Vector3 cameraStartPos;
	/// <summary>
	/// The camera sits 2 units behind the ball's start in z.
	/// </summary>
	private float distTocamera = -2f;
	
	public int curLevel;
	public Level[] levels;
	private int score;
	/// <summary>
	/// Consecutive goals across kicks and levels; any miss resets it.
	/// </summary>
	private int withoutMissing;
	private int scoreXFactor = 1;
	/// <summary>
	/// Goals in the current level; zero at the level's end means game over.
	/// </summary>
	private int scoreInLevel;
	private Black bl;
	private bool nextLevelPopop;
	/// <summary>
	/// Set once the kick has been judged, so judging happens once and the wind stops pushing.
	/// </summary>
	private bool isCrossedGoalZone;
	

	// Use this for initialization
	void Start () {
		if(AdmobManager.instance)
		{
			AdmobManager.instance.Hide();
		}
		
		guiMenusController.OpenGameMenu();
		cameraStartPos = Camera.main.transform.position;
		StartGame();
		black = Instantiate(blackPrefab) as GameObject;
		bl = black.GetComponent<Black>();
		// Fades the overlay from black to clear over one second.
		bl.SetAlpha(0, 1);
		scoreXFactor = 1;
		UpdateXfactor();
		windTF.SetText(string.Empty);
	}
	
	public void OnNextLevelPopup()
	{
		guiMenusController.OnNextLevel();
		nextLevelPopop = true;
		if(AdmobManager.instance)
			AdmobManager.instance.Show();
	}
	
	public void OnCloseNextLevelPopup()
	{
		guiMenusController.OnNextLevelClose();
		nextLevelPopop = false;
		if(AdmobManager.instance)
		{
			// Invoke delays the interstitial attempt one second, while the banner hides now.
			AdmobManager.instance.Invoke("ShowRequetedInterstita", 1f);
			AdmobManager.instance.Hide();
		}
	}
	
	RaycastHit hit;
	bool isPaused;
	bool goalKeeperIsJumped;
	IEnumerator GameOver()
	{
		notifications.ShowGameOver();
		yield return new WaitForSeconds(2);
		
		guiMenusController.OpenGameOverMenu();
		gameOverMenu.Show(score);
		yield return new WaitForSeconds(2);
	
	}
	
	private void OnGameOver()
	{
		// Unpauses first so timeScale returns to 1; otherwise WaitForSeconds in GameOver would
		// never finish.
		if(isPaused)
		{
			OnPause();
		}
		if(AdmobManager.instance)
			AdmobManager.instance.Invoke("ShowRequetedInterstita", 2f);
		SoundsController.instance.mainBg.Stop();
		SoundsController.instance.menuMusicBg.Play();
		StartCoroutine(GameOver());
	}
	
	private void NextLevel()
	{
		curLevel++;
		// With 5 levels, moving past index 4 ends the game, as does a level in which all three
		// kicks missed.
		if(curLevel >= levels.Length || scoreInLevel == 0)
		{
			OnGameOver();
			return;
		}
		OnNextLevelPopup();
		print("NextLevel: "+curLevel);
		kickCount = 0;
		scoreInLevel = 0;
		foreach(SpriteRenderer b in goals)
		{
			b.color = Color.gray;
		}
		notifications.ShowLevel(curLevel + 1);
		StartGame();
	}
	
	private void StartGame()
	{
		if(ball != null && ball.tag == "Fire ball")
		{
			ParticleEmitter[] fireParts = ball.GetComponentsInChildren<ParticleEmitter>();
			foreach(ParticleEmitter p in fireParts)
			{
				p.emit = false;
			}
		}
		// A streak of 3 or more goals spawns the fire ball, placed at x 0, height startBallY and
		// the level's distance in z.
		ball = Instantiate( (withoutMissing < 3 ? ballPrefab : ballFirePrefab), new Vector3(0, startBallY, levels[curLevel].distance.position.z), new Quaternion(0,0,0,0)) as GameObject;
		// minWind and maxWind are ints, so the int Random.Range is used and max is excluded. Min 0
		// and max 3 give 0, 1 or 2, then a random sign.
		wind = Random.Range(levels[curLevel].minWind, levels[curLevel].maxWind) * (Random.Range(-1f, 1f) > 0? -1 : 1);
		print(wind);
		if(wind == 0)
		{
			windIco.sprite = null;
			windIco.transform.localScale = new Vector3(1f, 1f, 1f);
			windTF.SetText(string.Empty);
		}
		else
		{
			windIco.sprite = wind > 0? windSprite : windSpriteR;
			windTF.SetText(Mathf.Abs(wind).ToString());
		}
		
		
		
		print("wind "+Mathf.Abs(wind).ToString());
		levelText.SetText( (curLevel+1).ToString() );
		goal.SetActive(false);
		fail.SetActive(false);
		isCrossedGoalZone = false;
		isBallKicked = false;
		// Over one second the camera moves 2 units behind the ball and tilts to 10°. The look-at
		// script stays locked until UnlockCam runs.
		iTween.MoveTo(Camera.main.gameObject, new Vector3(0, -0.052f, levels[curLevel].distance.position.z + distTocamera), 1f);
		shadow.position = new Vector3(ball.transform.position.x, shadow.position.y, ball.transform.position.z);
		
		iTween.RotateTo(Camera.main.gameObject, new Vector3(10, 0, 0), 1f);
		cameraScript.isLocked = true;
		Invoke("UnlockCam", 1f);
		
		goalKeeperIsJumped = false;
		goalKeeper.Waiting();
		
		bool r = Random.Range(-1f, 1f) > 0;
		print("left "+r+" "+Random.Range(-1f, 1f));
		// Defenders stand at x = -2 or +2 at random.
		defenders.position = new Vector3(2 * (r ? -1 : 1), defenders.position.y, defenders.position.z);
	}
	
	void UnlockCam()
	{
		cameraScript.isLocked = false;
	}
	
	void FixedUpdate()
	{
		if(ball == null || isPaused || nextLevelPopop)
			return;
		if(isMouseDown && !isBallKicked)
		{
			// Fires when the pointer rises more than 2% of screen height between two FixedUpdate
			// samples: on a 1080 px screen, over 21.6 px. The sample position is refreshed below
			// on every step.
			if( (Input.mousePosition.y - startMousePos.y)/Screen.height > 0.02f)
			{
				
				// Sideways part of the swipe: a 45° swipe has x ≈ 0.707, so k ≈ 0.707 / 8 × 150 ≈
				// 13.3 added to the level's velocity.
				float k = ( Input.mousePosition - startMousePos).normalized.x / 8 * kickMaxHor;
				ball.rigidbody.velocity = levels[curLevel].velocity + Vector3.right * k;
				if(ball.tag == "Fire ball")
					sounds.firekick.Play();
				else
					sounds.kick.Play();
				isBallKicked = true;
				// Restart follows 4 s after every kick, whatever the outcome.
				Invoke("Restart", 4);
				iTween.MoveBy(Camera.main.gameObject, iTween.Hash("y", 1, "z", Vector3.Distance(levels[curLevel].distance.position, goalZone.position)-15, "time", 3, "easetype", iTween.EaseType.easeInOutCubic));
			}
			startMousePos = Input.mousePosition;
		}
		
		if(isBallKicked)
		{
			// Wind pushes along x with force wind × 20, but only while the ball moves toward the
			// goal and is not yet judged.
			if(ball.rigidbody.velocity.z > 0 && !isCrossedGoalZone)
				ball.rigidbody.AddForce(Vector3.right * wind * 20f) ;
			
			// The keeper reacts once, when the ball comes within 15 units of him in z. He jumps to
			// the side where the ball is more than 0.5 off, otherwise straight up.
			if(ball.transform.position.z > goalKeeper.transform.position.z-15 && !goalKeeperIsJumped)
			{
				print("goalKeeperIsJumped"+ (goalKeeper.transform.position.x - ball.transform.position.x));
				goalKeeperIsJumped = true;
				if(goalKeeper.transform.position.x - ball.transform.position.x < -0.5f)
				{
					goalKeeper.JumpRight(ball.transform.position.x * (wind != 0 ? 1 : wind));
				}
				else if (goalKeeper.transform.position.x - ball.transform.position.x > 0.5f)
				{
					goalKeeper.JumpLeft(ball.transform.position.x * (wind != 0 ? 1 : wind));
				}
				else
				{
					goalKeeper.JumpUp();
				}
			}
			
			if(!isCrossedGoalZone)
			{
				// At the goal-zone plane it is a goal only if x lies between the two post markers
				// and y is below 2; otherwise a miss.
				if(ball.transform.position.z > goalZone.transform.position.z)
				{
					isCrossedGoalZone = true;
					if(ball.transform.position.x > goalLeftMax.transform.position.x)
					{
						if(ball.transform.position.x < goalRightMax.transform.position.x)
						{
							if(ball.transform.position.y < 2)
							{
								Goal();
								// Cuts forward speed to 1% so the ball stops in the net.
								ball.rigidbody.velocity = new Vector3(ball.rigidbody.velocity.x, ball.rigidbody.velocity.y, ball.rigidbody.velocity.z * 0.01f);
							}
							else
								Miss();
					
						}
						else
							Miss();
					}
					else
						Miss();
				}
				
			}
			
			if(!isCrossedGoalZone)
			{
				// A ball coming back before reaching the zone counts as a miss.
				if(ball.rigidbody.velocity.z < 0)
				{
					if(ball.transform.position.z < goalZone.transform.position.z)
					{
						Miss();
						isCrossedGoalZone = true;
					}
				}
			}
		}
		// The shadow shifts left by 0.3 + 0.2 × height, e.g. 0.5 when the ball is 1 unit up.
		shadow.position = new Vector3(ball.transform.position.x - (0.3f + ball.transform.position.y * 0.2f), shadow.position.y, ball.transform.position.z); 
	}
	
	void Goal()
	{
		SoundsController.instance.goal.Play();
		goal.transform.position = new Vector3 (ball.transform.position.x, ball.transform.position.y, goal.transform.position.z);
		goal.SetActive (true);
		// Colors this kick's indicator green.
		goals[kickCount].color = Color.green;
		withoutMissing++;
		if(withoutMissing > 2){
			// The third goal in a row gives ×2 and the fourth ×3. At level index 1 with a
			// four-goal streak the goal is worth 2 × 3 = 6.
			scoreXFactor = withoutMissing - 1;
			UpdateXfactor();
			print("scoreXFactor " + scoreXFactor);
			notifications.ShowHotGoal((curLevel+1) * scoreXFactor);
		}else{
			notifications.ShowGoal((curLevel+1) * scoreXFactor);
		}
		// Added after the streak updates the multiplier, so the points match the notification.
		score += (curLevel + 1) * scoreXFactor;
		scoreText.SetText(score.ToString());
		scoreInLevel++;

			
	}
	
	private void UpdateXfactor()
	{
		
		// Above 1 the label shows "xN" and bounces from scale 2 to 1; otherwise it shrinks to
		// nothing.
		if(scoreXFactor > 1)
		{
			xFactorTF.SetText("x"+scoreXFactor);
			xFactorTF.transform.localScale = new Vector3(2f, 2f, 2f);
			iTween.ScaleTo(xFactorTF.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1f, "isLocal", true, "easetype", iTween.EaseType.easeOutBounce));
		}
		else
		{
			iTween.ScaleTo(xFactorTF.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.7f, "isLocal", true));
		}
		
	}
	
	void Miss()
	{
		notifications.ShowMiss();
		// A miss ends the streak and the multiplier and colors this kick's indicator red.
		withoutMissing = 0;
		scoreXFactor = 1;
		UpdateXfactor();
		fail.transform.position = new Vector3 (ball.transform.position.x, ball.transform.position.y, fail.transform.position.z);
		fail.SetActive (true);
		goals[kickCount].color = Color.red;
	}
	
	void OnMainMenu()
	{
		Application.LoadLevel("MainMenu");
	}
	// Update is called once per frame
	void Update () {
		if(isPaused || nextLevelPopop)
			return;
		if(Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			// Press position read by FixedUpdate to detect the swipe.
			startMousePos = Input.mousePosition;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			isMouseDown = false;
		}
	}
	
	void OnRestartGame()
	{
		kickCount = 0;
		scoreInLevel = 0;
		score = 0;
		// timeScale persists across scene loads, so it is reset in case the pause set it to 0.
		Time.timeScale = 1;
		Application.LoadLevel("Game");
	}
	
	void Restart()
	{
		kickCount ++;
		// kickCount goes 1, 2, 3 after the three kicks; the third ends the level.
		if (kickCount < 3) {
			StartGame ();
		} else {
			NextLevel ();
		}
	}
	
	void OnGameOverMenu()
	{
		guiMenusController.OpenGameOverMenu();
		if(AdmobManager.instance)
			AdmobManager.instance.Show();
	}
	
	void OnPause()
	{
		// Ignored while the next-level popup is open.
		if( nextLevelPopop)
			return;
		if(AdmobManager.instance)
		{
			AdmobManager.instance.ShowInterstital(false);
		}
		isPaused = !isPaused;
		// Pausing stops physics and scaled timers by setting timeScale to 0.
		Time.timeScale = isPaused? 0 : 1;
		if(isPaused)
		{
			guiMenusController.OpenPauseMenu();
			if(AdmobManager.instance)
			{
				AdmobManager.instance.Invoke("ShowRequetedInterstita", 2f);
			}
		}
		else {
			guiMenusController.OpenGameMenu();
		}
	}
}

/// <summary>
/// Per-level settings: the distance transform gives the ball's start z, velocity the base kick, and
/// minWind and maxWind the wind range.
/// </summary>
[System.Serializable]
public class Level
{
	public Transform distance;
	public Vector3 velocity;
	public int minWind;
	public int maxWind;
}
