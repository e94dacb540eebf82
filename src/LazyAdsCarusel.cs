/*
 * Shows a full-screen ad overlay. Load fetches XmlUrl, treats the response body as the address of
 * a JSON feed, and picks one entry of its "ads" list using a counter kept in PlayerPrefs. Show
 * then downloads the image, fits it to the screen, mutes audio and activates all. Hide and
 * OpenAdsUrl restore the saved volume and close the overlay.
 */
using UnityEngine;
using System.Collections;

public class LazyAdsCarusel : MonoBehaviour 
{
	public static LazyAdsCarusel instance;

	public Transform corner;
	public LazyAdsCloseBtn closeBtn;
	public Transform conteiner;
	public LazyAdsPlane plane;
	public Transform Background;
	
	
	public string XmlUrl = string.Empty;
	
	private string adsurl = string.Empty;
	private string imageurl = string.Empty;
	
	public GameObject all;
	
	private float prevAudioVol;
	private string plPrefKey = "LazyAdsCounter";
	private bool isRetried;
	
	void Awake()
	{
		// Later copies destroy themselves, so only the first instance survives scene loads.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		
		//mark as the singleton
		instance = this;
		
		DontDestroyOnLoad (gameObject);
		if(!PlayerPrefs.HasKey(plPrefKey))
		{
			PlayerPrefs.SetInt(plPrefKey,0);
		}	
	}
	
	void Start () 
	{
		// Captured before Hide, because Hide writes this value back to the listener.
		prevAudioVol = AudioListener.volume;
		Hide();
		ShowAds();
	}
	
	public void ShowAds()
	{
		prevAudioVol = AudioListener.volume;
		// Stopping by name first keeps repeated calls from running two loads at once.
		StopCoroutine("Load");
		StartCoroutine("Load");
	}
	public void OpenAdsUrl()
	{
		Application.OpenURL(adsurl);
		Hide();
	}
	
	public void Hide()
	{
		AudioListener.volume = prevAudioVol;
		all.SetActive(false);
	}
	
	private IEnumerator Load()
	{
		WWW www = new WWW(XmlUrl);
		yield return www;
		
	    if (!string.IsNullOrEmpty(www.error))
	    {
			Debug.Log(www.error);
			yield break;	
		}
		
	    print(www.text);
		www = new WWW(www.text);
		yield return www;
		
		var search = (IDictionary)MiniJSON.JsonDecode(www.text);
		
		var ads = (IList)search["ads"];
		
		
		imageurl = "https://files.example/temp/ad-320x480.jpeg";
		// The counter rotates offers; for example, a counter of 5 with 3 ads picks index 2.
		adsurl = ((IDictionary)ads[PlayerPrefs.GetInt(plPrefKey) % ads.Count])["url"].ToString();
		
		print(PlayerPrefs.GetInt(plPrefKey) + " " + imageurl + " " + adsurl);
		
		StopCoroutine("Show");
		StartCoroutine("Show");
	}
	
	private IEnumerator Show()
	{
		// The counter increments before the download, so a failed image still advances the
		// rotation.
		PlayerPrefs.SetInt(plPrefKey,PlayerPrefs.GetInt(plPrefKey)+1);
		
		transform.localPosition = Vector3.forward;
		// Keeps the height and sets the width to the screen aspect; for example, 1920x1080 with a
		// height scale of 1 gives a width of about 1.78.
		Background.transform.localScale = new Vector3(Background.transform.localScale.y*((float)Screen.width/Screen.height),Background.transform.localScale.y,Background.transform.localScale.z);
		
		print("Load: " + imageurl);
		WWW www = new WWW(imageurl);
		yield return www;
		
		// Images under 30 pixels wide count as failed and restart the whole load, once: every offer
		// shows the same image.
		if(www.texture.width < 30)
		{
			if(!isRetried)
			{
				isRetried = true;
				ShowAds();
			}
			yield break;	
		}
		
		print(www.texture.width + " " + www.texture.height);
		
		// Muted only after the image passes the width check; Hide restores the volume.
		AudioListener.volume = 0; 
		
		conteiner.transform.localScale = new Vector3(conteiner.transform.localScale.y*((float)www.texture.width/www.texture.height),conteiner.transform.localScale.y,conteiner.transform.localScale.z);
		
		closeBtn.transform.position = corner.position;
		plane.quad.material.mainTexture = www.texture;
		all.SetActive(true);
	}
	
}
