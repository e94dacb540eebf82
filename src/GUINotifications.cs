/*
 * Shows a pop-up message for goals, hot goals, misses, new levels and game over. Each picks a
 * sprite, at random or by level, and may set a points sprite and "+score" text. A shared coroutine
 * then scales the message in, holds it and clears it after 2.2 s.
 */
using UnityEngine;
using System.Collections;

public class GUINotifications : MonoBehaviour {

	public Sprite[] goals;
	public Sprite[] hotGoals;
	public Sprite[] miss;
	public Sprite[] levels;
	public Sprite gameover;
	public SpriteRenderer sprite;
	public SpriteRenderer points;
	public Sprite pointsSprite;
	public Sprite pointSprite;
	public TextLabel scoreTF;
	
	// Use this for initialization
	void Start () {
		sprite.enabled = false;
		points.sprite = null;
		scoreTF.SetText(string.Empty);
	}
	
	public void ShowGoal(int score)
	{
		// One point uses pointSprite; more than one uses pointsSprite.
		points.sprite = score > 1? pointsSprite : pointSprite;
		scoreTF.SetText("+"+score.ToString());
		sprite.sprite = goals[Random.Range(0, goals.Length)];
		StartCoroutine(StartAnimation());
	}
	
	public void ShowHotGoal(int score)
	{
		points.sprite = score > 1? pointsSprite : pointSprite;
		scoreTF.SetText("+"+score.ToString());
		sprite.sprite = hotGoals[Random.Range(0, hotGoals.Length)];
		StartCoroutine(StartAnimation());
	}
	
	public void ShowMiss()
	{
		points.sprite = null;
		sprite.sprite = miss[Random.Range(0, miss.Length)];
		StartCoroutine(StartAnimation());
	}
	
	public void ShowGameOver()
	{
		sprite.enabled = true;
		sprite.sprite = gameover;
		StartCoroutine(StartAnimation());
	}
	
	public void ShowLevel(int n){
		// n is 1-based here, so n = 1 shows levels[0].
		sprite.sprite = levels[n-1];
		StartCoroutine(StartAnimation());
	}
	
	private IEnumerator StartAnimation()
	{
		transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		sprite.enabled = true;
		
		// Grows for 0.2 s, then shrinks for 0.2 s after a 2 s delay, which the 2.2 s wait below
		// matches.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.2f));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f, "delay", 2));
		// Each call starts its own coroutine, so an earlier call ending can hide a newer message.
		yield return new WaitForSeconds(2.2f);
		sprite.enabled = false;
		points.sprite = null;
		scoreTF.SetText(string.Empty);
	}
}
