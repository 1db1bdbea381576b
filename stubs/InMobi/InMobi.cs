// Stand-in for the InMobi SDK through Prime31's Android plugin: an interstitial is loaded the frame
// after it is asked for; showing a loaded one dismisses it and it must be loaded again; a banner
// request succeeds. Nothing is drawn: a shown interstitial prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum InMobiLogLevel { NONE, DEBUG, VERBOSE }
public enum InMobiAdSize { Banner_320x50, Banner_300x250, Banner_728x90 }
public enum InMobiAdPosition { TopCenter, BottomCenter }
public enum IMErrorCode { INVALID_REQUEST, NO_FILL, INTERNAL_ERROR }

public static class InMobiAndroid {
	static bool interstitialLoaded;
	public static bool bannerShown { get; private set; }

	public static void init(string appId, Dictionary<string, string> extras) { }
	public static void setLogLevel(InMobiLogLevel level) { }

	public static void createBanner(InMobiAdPosition position, string appId, InMobiAdSize size, int refreshInterval) {
		bannerShown = true;
		Engine.Later(InMobiAndroidManager.BannerSucceeded);
	}
	public static void destroyBanner() { bannerShown = false; }

	public static void loadInterstitial(string appId) {
		Engine.Later(() => { interstitialLoaded = true; InMobiAndroidManager.InterstitialLoaded(); });
	}
	public static void showInterstitial() {
		if (!interstitialLoaded) { return; }
		interstitialLoaded = false;
		Debug.Log("InMobi: interstitial shown and closed");
		Engine.Later(InMobiAndroidManager.InterstitialDismissed);
	}
}

public static class InMobiAndroidManager {
	public static event Action onInterstitialLoadedEvent, onDismissInterstitialScreenEvent, onBannerRequestSucceededEvent;
	public static event Action<IMErrorCode> onInterstitialFailedEvent, onBannerRequestFailedEvent;
	public static event Action<Dictionary<string, object>> onIncentCompletedEvent;

	internal static void InterstitialLoaded() { onInterstitialLoadedEvent?.Invoke(); }
	internal static void InterstitialDismissed() { onDismissInterstitialScreenEvent?.Invoke(); }
	internal static void BannerSucceeded() { onBannerRequestSucceededEvent?.Invoke(); }
}

namespace Prime31 {
	public static class Utils {
		public static void logObject(object obj) { Debug.Log(obj); }
	}
}
