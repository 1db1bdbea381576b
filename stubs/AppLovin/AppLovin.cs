// Stand-in for the AppLovin SDK: it reports to the listener object, by name, with the SDK's event
// strings. An interstitial or rewarded video is loaded the frame after it is asked for; showing a
// loaded one reports it displayed, (for a video) the reward approved, and hidden. A banner shown is
// reported loaded. Nothing is drawn.
using UnityEngine;

public static class AppLovin {
	static string listener;
	static bool interstitialLoaded, rewardedLoaded;
	public static bool bannerShown { get; private set; }

	public static void SetSdkKey(string key) { }
	public static void InitializeSdk() { }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	static void Report(string ev) { Engine.SendToObject(listener, "onAppLovinEventReceived", ev); }

	public static void PreloadInterstitial() { Engine.Later(() => { interstitialLoaded = true; Report("LOADEDINTER"); }); }
	public static void LoadRewardedInterstitial() { Engine.Later(() => { rewardedLoaded = true; Report("LOADEDREWARDED"); }); }

	public static void ShowInterstitial() {
		Engine.Later(() => {
			if (!interstitialLoaded) { Report("LOADINTERFAILED"); return; }
			interstitialLoaded = false;
			Report("DISPLAYEDINTER");
			Report("HIDDENINTER");
		});
	}

	public static void ShowRewardedInterstitial() {
		Engine.Later(() => {
			if (!rewardedLoaded) { Report("LOADREWARDEDFAILED"); return; }
			rewardedLoaded = false;
			Report("DISPLAYEDREWARDED");
			Report("REWARDAPPROVEDINFO|10|coins");
			Report("HIDDENREWARDED");
		});
	}

	public static void ShowAd(float x, float y) {
		bannerShown = true;
		Engine.Later(() => Report("LOADEDBANNER"));
	}
	public static void HideAd() { bannerShown = false; }
}
