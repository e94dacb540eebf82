/*
 * Keeps one ad controller alive across scene loads and turns every ad off when the stored "no_ads"
 * string is "true". On start it may schedule the banner, sets the interstitial timer and requests
 * an interstitial. From the second launch on, it subscribes to the ad-received event so the first
 * interstitial that loads is shown. ShowInterstital limits full-screen ads by the time since the
 * last one. When none is loaded, it requests one and shows it through the same handler, which
 * unsubscribes itself, resets the timer and queues the next request.
 */
using UnityEngine;
using Prime31;

public class AdmobManager : MonoBehaviour {
	/// <summary>
	/// The first instance wins; any later copy destroys its own GameObject in Awake.
	/// </summary>
	public static AdmobManager instance;
	
	/// <summary>
	/// Time.fixedTime of the last timed interstitial, compared with showNotOftenSec.
	/// </summary>
	private float lastShowTime;
	private int requestCount;
	
	private int appStartAmount = 0;
	public bool isPremium = false;
	
	public string smartSizeBunnerAdIdAndroid = "xx-xxx-xxx-000/000";
	public AdMobAdPlacement smartSizeBunnerPosition = AdMobAdPlacement.BottomCenter;
	public bool showSmartBunnerOnStart = true;
	
	public string fullScreenBunnerAndroid = "xx-xxx-xxx-000/000";
	public bool showFullScreenBunnerOnStart = true;
	
	/// <summary>
	/// Minimum gap in seconds between timed interstitials.
	/// </summary>
	public float showNotOftenSec = 60f;
	
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		// Only the exact string "true" marks premium; any other stored value leaves ads on.
		if(PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true")
		{
			isPremium = true;
			return;
		}
	}
	
	// Use this for initialization
	void Start () {
	
		Init();
	}
	
	public void ShowMoreGames() {
	}
	
	public void Init () {
		if(showSmartBunnerOnStart)
		{
			// Invoke finds the method by name, so renaming Show would silently drop the start
			// banner.
			Invoke("Show", 1f);
		}
		
		// Init timer for not often ad
		lastShowTime = Time.fixedTime - (showNotOftenSec-10); // subtract 10 secund
		
		// load ad
		LoadInterstital();
		
		// On the first run this only records the key; on later runs the handler shows the first
		// interstitial that arrives.
		if(!PlayerPrefs.HasKey("canShowAd"))
		{
			PlayerPrefs.SetString("canShowAd", "true");
		}
		else if(showFullScreenBunnerOnStart && PlayerPrefs.HasKey("canShowAd"))
		{
			AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
		}
		
	}
	
	private void SetDelayForShowAds()
	{
		// Counts launches in PlayerPrefs and shortens the gap: launch 1 gives 5 s, 2 gives 4 s, 3
		// gives 3 s, 4 gives 2 s, 5 and later 1 s.
		PlayerPrefs.SetInt("StartApplAmount", PlayerPrefs.GetInt("StartApplAmount", 0)+1);
		appStartAmount = PlayerPrefs.GetInt("StartApplAmount");
		if(appStartAmount == 1)
		{
			showNotOftenSec = 5f;
		}
		else if(appStartAmount == 2)
		{
			showNotOftenSec = 4f;
		}
		else if(appStartAmount == 3)
		{
			showNotOftenSec = 3f;
		}
		else if(appStartAmount == 4)
		{
			showNotOftenSec = 2f;
		}
		else if(appStartAmount > 4)
		{
			showNotOftenSec = 1f;
		}
	}
	
	private void interstitialReceivedAdEvent()
	{
		// Unsubscribing first means each subscription displays at most one ad.
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
		AdMobAndroid.displayInterstitial();
		ResetTimeAntCounter();
		// The next interstitial is requested 2 s after this one is displayed.
		Invoke("LoadInterstital", 2f);
	}
	
	public void LoadInterstital()
	{
		if(!isPremium || (isPremium && AdMobAndroid.isInterstitialReady()))
		{
			AdMobAndroid.requestInterstitial(fullScreenBunnerAndroid);
		}
	}
	
	private void ResetTimeAntCounter()
	{
		lastShowTime = Time.fixedTime;
		requestCount = 0;
	}
	
	public void ShowRequetedInterstita()
	{
		ShowInterstital();
	}
	
	public void ShowInterstital(bool showImmediately = false)
	{
		print("try Sho ad");
		if(isPremium) return;
		if(PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true")
		{
			return;
		}
		
		requestCount++;
		
		// The comparison is strict: with a 60 s gap and a last show at 100, the ad shows at
		// fixedTime 161 but not at 160.
		bool showScreenWithTime = (Time.fixedTime - lastShowTime) > showNotOftenSec;
		bool isInterstitialReady = AdMobAndroid.isInterstitialReady();
		
		if(showScreenWithTime || showImmediately)
		{
			print("SHOW FS");
			// The ad is not loaded yet, so request it and show it on arrival. Removing the handler
			// before adding it keeps one subscription even after repeated calls.
			if(!isInterstitialReady)
			{
				LoadInterstital();
				AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
				AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
				return;
			}
		
			// An immediate show leaves the timer alone, so timed ads keep their schedule.
			if(!showImmediately)
				ResetTimeAntCounter();
		
			Invoke("LoadInterstital", 2f);
			AdMobAndroid.displayInterstitial();
	
		}
	}
	
	public void Show()
	{
		if(isPremium) return;
		if(PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true")
		{
			return;
		}
		
		AdMobAndroid.createBanner(smartSizeBunnerAdIdAndroid, AdMobAndroidAd.smartBanner, smartSizeBunnerPosition);
	}
	
	public void Hide()
	{
		AdMobAndroid.hideBanner(true); 
	}
}
