/*
 * Adapts a Google Mobile Ads plugin to the IAdNetwork contract by turning the plugin's callbacks
 * into onAdLoaded, onAdFailedToLoad and adDoneShowing events that carry the ad type, with this
 * object as sender. Banners live in a static dictionary keyed by the loaded scene's name, so each
 * scene gets at most one banner through these methods. Interstitials keep a cached flag that is
 * set by the load callback and cleared on failure, on close and on a new cache request. Reward
 * video calls do nothing, and Awake must run first because it initialises the plugin and wires its
 * callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnionAssets.FLE;

public class AdMobController : MonoBehaviour, IAdNetwork {
	#region IAdNetwork
	public event EventHandler<AdEventParams> onAdLoaded;
	public event EventHandler<AdEventParams> onAdFailedToLoad;
	public event EventHandler<AdEventParams> adDoneShowing;
	public event EventHandler<RewardVidData> rewardVidDone;
	#endregion

	#region Editor settings
	public GADBannerSize size = GADBannerSize.SMART_BANNER;
	public TextAnchor anchor = TextAnchor.LowerCenter;
	#endregion

	public static AdMobController instance = null; 

	private bool interstitialCached = false;

	#region Awake
	/// <summary>
	/// Keeps one instance alive across scene loads, and a later copy destroys its own object.
	/// Assigning the interstitial callbacks with = replaces any handler already set on them, while
	/// banner listeners are added by event name.
	/// </summary>
	void Awake() {
		if(instance != null) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);

		if(!GoogleMobileAd.IsInited) {
			GoogleMobileAd.Init();
		}

		GoogleMobileAd.OnInterstitialLoaded = interstitialLoaded;
		GoogleMobileAd.OnInterstitialFailedLoading = failedInterstitialLoad;
		GoogleMobileAd.addEventListener("on_banner_ad_loaded", bannerLoaded);
		GoogleMobileAd.addEventListener("on_banner_ad_failed_loading", bannerFailedToLoad);
		GoogleMobileAd.OnInterstitialClosed = interstitialClosed;
	}
	#endregion

	#region Banner Ad
	#region banner storage
	private static Dictionary <string, GoogleMobileAdBanner> _registerdBanners;

	public static Dictionary <string, GoogleMobileAdBanner> registerdBanners {
		get {
			if (_registerdBanners == null) _registerdBanners = new Dictionary <string, GoogleMobileAdBanner>();
			return _registerdBanners;
		}
	}

	public string sceneBannerId {
		get {
			return Application.loadedLevelName;
		}
	}
	#endregion

	/// <summary>
	/// A banner already registered for this scene raises onAdLoaded at once, inside
	/// AdController.loadBanner, so its loading flag clears without waiting on the plugin. A new
	/// banner starts with ShowOnLoad false, so it stays hidden until showBanner.
	/// </summary>
	public void cacheBannerAdMob() {
		if(registerdBanners.ContainsKey(sceneBannerId) == false) {
			GoogleMobileAdBanner banner = GoogleMobileAd.CreateAdBanner(anchor, size);
			registerdBanners.Add(sceneBannerId, banner);
			
			banner.ShowOnLoad = false;
		}
		else {
			if(onAdLoaded != null) {
				onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
			}
		}
	}

	/// <summary>
	/// Setting ShowOnLoad makes a banner that is still loading appear when it finishes, while a
	/// banner that is already loaded but off screen is shown now.
	/// </summary>
	public void showBannerAdMob() {
		GoogleMobileAdBanner banner;	
		if(registerdBanners.ContainsKey(sceneBannerId)) {
			banner = registerdBanners[sceneBannerId];
		}
		else {
			banner = GoogleMobileAd.CreateAdBanner(anchor, size);
			registerdBanners.Add(sceneBannerId, banner);
		}
		banner.ShowOnLoad = true;
		if(banner.IsLoaded && !banner.IsOnScreen) {
			banner.Show();
		}
	}

	/// <summary>
	/// A banner that has not loaded can't be hidden, so clearing ShowOnLoad stops it from appearing
	/// when loading finishes.
	/// </summary>
	public void hideBannerAdMob() {
		if(registerdBanners.ContainsKey(sceneBannerId)) {
			GoogleMobileAdBanner banner;
			banner = registerdBanners[sceneBannerId];
			if(banner.IsLoaded) {
				if (banner.IsOnScreen) {
					banner.Hide();
				}
			}
			else {
				banner.ShowOnLoad = false;
			}
		}
	}

	public void switchOnOff() {
		if (registerdBanners.ContainsKey(sceneBannerId)) {
			GoogleMobileAdBanner banner;
			banner = registerdBanners[sceneBannerId];
			
			if(banner.IsOnScreen) {
				banner.Hide();
			}
			else {
				banner.Show();
			}
			
		}
		else {
			// With no banner for this scene, showBanner creates one.
			showBanner();
		}
	}

	#endregion

	#region Interstitial Ad
	#region events
	private void failedInterstitialLoad() {
		Debug.Log("interstitial failed to load");
		if(onAdFailedToLoad != null) {
			onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
		interstitialCached = false;
	}

	/// <summary>
	/// Handlers run before interstitialCached becomes true, so a showInterstitial call made from
	/// inside onAdLoaded takes the StartInterstitialAd branch.
	/// </summary>
	private void interstitialLoaded() {
		Debug.Log("interstitial loaded");
		if(onAdLoaded != null) {
			onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
		interstitialCached = true;
	}
	
	private void interstitialClosed() {
		Debug.Log("interstitial closed");
		interstitialCached = false;
		if(adDoneShowing != null) {
			adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
	}
	#endregion
	#endregion

	#region Banner
	private void bannerLoaded(CEvent e) {
		if(onAdLoaded != null) {
			onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
		}
	}
	
	private void bannerFailedToLoad(CEvent e) {
		if(onAdFailedToLoad != null) {
			onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Banner));
		}
	}
	#endregion

	#region IAdNetwork implementation
	public void cacheBanner() {
		cacheBannerAdMob();
	}
	
	public void showBanner() {
		showBannerAdMob();
	}
	
	public void hideBanner() {
		hideBannerAdMob();
	}
	
	public void cacheRewardVideo() {
		// do nothing
	}
	
	public void showRewardVideo() {
		Debug.Log("Admob videos? sure...");
	}
	
	public void cacheInterstitial() {
		// Clearing the flag first keeps a true value left from an earlier ad from sending
		// showInterstitial to ShowInterstitialAd before the new load callback arrives.
		interstitialCached = false;
		GoogleMobileAd.LoadInterstitialAd();
	}
	
	public void showInterstitial() {
		if(!interstitialCached) {
			GoogleMobileAd.StartInterstitialAd();// if ad is not cached we first call for it to be cached, and then display it when the ad is cached
		}
		else {
			GoogleMobileAd.ShowInterstitialAd();
		}
	}
	
	public string getName() {
		// AdController pairs this object with the server's network entry by this exact string.
		return "admob";
	}
	
	public bool hasVideoAd() {
		// Returning false makes AdController's removeInvalidNetworks set this network's reward
		// weight to 0, so GetAdNetwork can't pick it for reward video.
		return false;
	}
	
	public bool hasInterstitialAd() {
		return true;
	}
	
	public bool hasBannerAd() {
		return true;
	}
	#endregion
}
