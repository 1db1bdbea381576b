/*
 * Adapts the Chartboost SDK to the shared ad-network interface for interstitials and rewarded
 * videos, as a persistent singleton. Awake subscribes private handlers to the SDK's static
 * callbacks. Those handlers turn cache, failure, close and completion callbacks into the common
 * onAdLoaded, onAdFailedToLoad, adDoneShowing and rewardVidDone events. The interface cache and
 * show calls forward to the location-taking methods using the default location, and the banner
 * calls do nothing.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public class ChartboostController : MonoBehaviour, IAdNetwork
{
    public static ChartboostController instance;

    public event EventHandler<AdEventParams> onAdLoaded;
    public event EventHandler<AdEventParams> onAdFailedToLoad;
    public event EventHandler<AdEventParams> adDoneShowing;
    public event EventHandler<RewardVidData> rewardVidDone;
    /// <summary>
    /// Later copies are destroyed before they subscribe, so only the surviving instance handles SDK
    /// callbacks.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
            Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
            Chartboost.didDismissInterstitial += didDismissInterstitial;
            Chartboost.didCloseInterstitial += didCloseInterstitial;
            Chartboost.didClickInterstitial += didClickInterstitial;
            Chartboost.didCacheInterstitial += didCacheInterstitial;
            Chartboost.didDisplayInterstitial += didDisplayInterstitial;
            Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
            Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
            Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
            Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
            Chartboost.didClickRewardedVideo += didClickRewardedVideo;
            Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
            Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
            Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        }
    }

    /// <summary>
    /// A null location, including the default argument, falls back to CBLocation.Default. The same
    /// rule holds for the other three location-taking methods.
    /// </summary>
    public void cacheInterstitialCB(CBLocation location = null)
    {
        if (location == null)
        {
            location = CBLocation.Default;
        }
        Chartboost.cacheInterstitial(location);
    }

    /// <summary>
    /// Shows through the SDK without checking whether an interstitial is cached; load state reaches
    /// listeners only through events.
    /// </summary>
    public void showInterstitialCB(CBLocation location = null)
    {
        if (location == null)
        {
            location = CBLocation.Default;
        }
        Chartboost.showInterstitial(location);
    }

    public void cacheVideo(CBLocation location = null)
    {
        if (location == null)
        {
            location = CBLocation.Default;
        }
        Chartboost.cacheRewardedVideo(location);
    }

    public void showVideo(CBLocation location = null)
    {
        if (location == null)
        {
            location = CBLocation.Default;
        }
        Chartboost.showRewardedVideo(location);
    }

    /// <summary>
    /// The error details are dropped; listeners learn only that an interstitial failed to load.
    /// </summary>
    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        if (onAdFailedToLoad != null)
        {
            onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
        }
    }

    /// <summary>
    /// Dismissal is ignored; adDoneShowing is raised on close instead.
    /// </summary>
    private void didDismissInterstitial(CBLocation location)
    {

    }

    private void didCloseInterstitial(CBLocation location)
    {
        if (adDoneShowing != null)
        {
            adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
        }
    }

    private void didClickInterstitial(CBLocation location)
    {

    }

    private void didCacheInterstitial(CBLocation location)
    {
        if (onAdLoaded != null)
        {
            onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
        }
    }

    private void didDisplayInterstitial(CBLocation location)
    {

    }

    private void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
    {

    }

    /// <summary>
    /// Same as the interstitial failure path, but reported as RewardVideo.
    /// </summary>
    private void didFailToLoadRewardedVideo(CBLocation location,CBImpressionError error)
    {
        if (onAdFailedToLoad != null)
        {
            onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
        }
    }

    private void didDismissRewardedVideo(CBLocation location)
    {

    }

    /// <summary>
    /// Closing a rewarded video is what signals done, whether or not it was completed.
    /// </summary>
    private void didCloseRewardedVideo(CBLocation location)
    {
        if (adDoneShowing != null)
        {
            adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
        }
    }

    private void didClickRewardedVideo(CBLocation location)
    {

    }

    private void didCacheRewardedVideo(CBLocation location)
    {
        if (onAdLoaded != null)
        {
            onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
        }
    }

    /// <summary>
    /// The reward amount is passed as its decimal string; for example, 10 becomes "10".
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        if (rewardVidDone != null)
        {
            rewardVidDone(this, new RewardVidData(reward.ToString()));
        }
    }

    private void didDisplayRewardedVideo(CBLocation location)
    {

    }

    public void cacheBanner()
    {
    }
    public void showBanner()
    {
    }
    public void hideBanner()
    {
    }
    /// <summary>
    /// The interface methods pass null, so every interface call uses the default location.
    /// </summary>
    public void cacheRewardVideo()
    {
        cacheVideo(null);
    }
    public void showRewardVideo()
    {
        showVideo(null);
    }
    public void cacheInterstitial()
    {
        cacheInterstitialCB(null);
    }
    public void showInterstitial()
    {
        showInterstitialCB(null);
    }
    public string getName()
    {
        return "chartboost";
    }
    public bool hasVideoAd()
    {
        return true;
    }
    public bool hasInterstitialAd()
    {
        return true;
    }
    /// <summary>
    /// No banner support is reported, which matches the empty banner methods.
    /// </summary>
    public bool hasBannerAd()
    {
        return false;
    }
}
