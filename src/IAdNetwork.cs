using System;

/// <summary>
/// One ad network behind AdController: it caches and shows banners, interstitials and reward
/// videos, and reports loads, failures, finished ads and rewards through the events.
/// </summary>
public interface IAdNetwork {
	event EventHandler<AdEventParams> onAdLoaded;
	event EventHandler<AdEventParams> onAdFailedToLoad;
	event EventHandler<AdEventParams> adDoneShowing;
	event EventHandler<RewardVidData> rewardVidDone;

	void cacheBanner();
	void showBanner();
	void hideBanner();
	void cacheRewardVideo();
	void showRewardVideo();
	void cacheInterstitial();
	void showInterstitial();
	string getName();
	bool hasVideoAd();
	bool hasInterstitialAd();
	bool hasBannerAd();
}
