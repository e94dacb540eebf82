using UnityEngine;

/// <summary>
/// Puts a text on the TextMesh of its object.
/// </summary>
public class TextLabel : MonoBehaviour {
	
	public void SetText(string text)
	{
		GetComponent<TextMesh>().text = text;
	}
}
