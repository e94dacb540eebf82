// Stand-in for the Prime31 AdMob plug-in for Android: no ad service is reached. Banner and
// interstitial actions are printed and recorded in log; a requested interstitial arrives half a
// second of game time later, through interstitialReceivedAdEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public enum AdMobAdPlacement { BottomCenter }
	public enum AdMobAndroidAd { smartBanner }

	public class AdMobAndroidManager : MonoBehaviour {
		public static Action interstitialReceivedAdEvent;

		void Arrive() {
			AdMobAndroid.ready = true;
			if (interstitialReceivedAdEvent != null)
				interstitialReceivedAdEvent();
			Destroy(gameObject);
		}
	}

	public static class AdMobAndroid {
		public static List<string> log = new List<string>();
		internal static bool ready;

		static void Record(string what) {
			log.Add(what);
			Console.WriteLine("AdMob: " + what);
		}

		public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { Record("banner " + type + " " + placement); }
		public static void hideBanner(bool hide) { Record("banner hidden"); }
		public static bool isInterstitialReady() { return ready; }

		public static void requestInterstitial(string adUnitId) {
			Record("interstitial requested");
			var manager = new GameObject("AdMobAndroidManager");
			UnityEngine.Object.DontDestroyOnLoad(manager);
			manager.AddComponent<AdMobAndroidManager>().Invoke("Arrive", 0.5f);
		}

		public static void displayInterstitial() {
			if (ready)
				Record("interstitial shown");
			ready = false;
		}

		// A new launch of the app: nothing loaded, no listener, nothing recorded.
		public static void Reset() {
			log.Clear();
			ready = false;
			AdMobAndroidManager.interstitialReceivedAdEvent = null;
		}
	}
}
