using UnityEngine;

/// <summary>
/// One row of the leaderboard.
/// </summary>
public class TOP10Line : MonoBehaviour {
	
	public TextLabel countryNames;
	public TextLabel scores;
	public SpriteRenderer flags;
}
