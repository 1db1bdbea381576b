// Stand-in for Stan's Assets' AdMob plugin (GoogleMobileAd, UnionAssets.FLE events) and Ultimate
// Mobile's UM_AdManager over it. An interstitial is loaded the frame after it is asked for; showing
// a loaded one closes it and it must be loaded again; a banner loads a frame after it is created
// and shows when loaded if ShowOnLoad. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE {
	public class CEvent {
		public readonly string name;
		public CEvent(string name) { this.name = name; }
	}
}

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdBanner {
	public bool ShowOnLoad = true;
	public bool IsLoaded { get; internal set; }
	public bool IsOnScreen { get; private set; }
	public void Show() { IsOnScreen = true; }
	public void Hide() { IsOnScreen = false; }
}

public static class GoogleMobileAd {
	static readonly Dictionary<string, Action<CEvent>> listeners = new Dictionary<string, Action<CEvent>>();
	static bool interstitialLoaded, showWhenLoaded;

	public static Action OnInterstitialLoaded, OnInterstitialFailedLoading, OnInterstitialClosed;
	public static bool IsInited { get; private set; }

	public static void Init() { IsInited = true; }

	public static void addEventListener(string eventName, Action<CEvent> listener) {
		listeners[eventName] = listeners.TryGetValue(eventName, out Action<CEvent> old) ? old + listener : listener;
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
		Engine.Later(() => {
			banner.IsLoaded = true;
			if (banner.ShowOnLoad) { banner.Show(); }
			if (listeners.TryGetValue("on_banner_ad_loaded", out Action<CEvent> l)) { l(new CEvent("on_banner_ad_loaded")); }
		});
		return banner;
	}

	public static void LoadInterstitialAd() {
		Engine.Later(() => {
			interstitialLoaded = true;
			OnInterstitialLoaded?.Invoke();
			if (showWhenLoaded) { showWhenLoaded = false; ShowInterstitialAd(); }
		});
	}

	public static void StartInterstitialAd() {
		showWhenLoaded = true;
		LoadInterstitialAd();
	}

	public static void ShowInterstitialAd() {
		if (!interstitialLoaded) { return; }
		interstitialLoaded = false;
		Engine.Later(() => OnInterstitialClosed?.Invoke());
	}
}

public class UM_AdManager : SA_Singleton<UM_AdManager> {
	public bool IsInited { get; private set; }

	public void Init() {
		IsInited = true;
		GoogleMobileAd.Init();
		GoogleMobileAd.LoadInterstitialAd();
	}

	public void StartInterstitialAd() { GoogleMobileAd.StartInterstitialAd(); }
}
