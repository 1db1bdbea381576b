/*
 * Adapts the InMobi Android plugin to the shared ad-network interface for banners and
 * interstitials, as a persistent singleton. Awake initializes the plugin with the Android ID and
 * subscribes handlers for interstitial, incentivised and banner callbacks, which raise the common
 * events. showInterstitial plays an interstitial that is ready, or else sets presentOnLoad and
 * loads one, and the load callback then shows it. Banners are created on show and destroyed on
 * hide, and the rewarded-video calls do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class InMobiController : MonoBehaviour,IAdNetwork
{
    public static InMobiController instance;
    public string iOSID="YOUR_INMOBI_IOS_ID";
    public string androidID="YOUR_INMOBI_ANDROID_ID";
    public InMobiAdSize adBannerSize;
    public InMobiAdPosition adBannerPositon;
    /// <summary>
    /// Passed to createBanner on each showBanner call.
    /// </summary>
    public int adBannerRefreshInterval=60;
    /// <summary>
    /// Set by the load callback and cleared by cacheInterstitial, load failure and dismissal. It is
    /// therefore true only between a load and the next show cycle.
    /// </summary>
    private bool isInterstitialReady;
    private bool presentOnLoad;

    public event EventHandler<AdEventParams> onAdLoaded;
    public event EventHandler<AdEventParams> onAdFailedToLoad;
    public event EventHandler<AdEventParams> adDoneShowing;
    public event EventHandler<RewardVidData> rewardVidDone;
    public string sceneBannerId
    {
        get
        {
            return Application.loadedLevelName;
        }
    }
    void Awake()
    {
        if (instance != null)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // The plugin is initialized with the Android ID only.
            InMobiAndroid.init(androidID, null);

            // Event registration for the loaded interstitial ad
            InMobiAndroidManager.onInterstitialLoadedEvent += interstitialDidReceiveAdEvent;
            InMobiAndroidManager.onInterstitialFailedEvent += interstitialDidFailToReceiveAdWithErrorEvent;
            InMobiAndroidManager.onDismissInterstitialScreenEvent += interstitialDidDismissScreenEvent;

            // Event registration for the incentivised ad via AndroidManager
            InMobiAndroidManager.onIncentCompletedEvent += incentivisedAdDidCompleteWithParamsEvent;

            // Event registration for the loaded banner ad
            InMobiAndroidManager.onBannerRequestSucceededEvent += bannerDidReceiveAdEvent;
            InMobiAndroidManager.onBannerRequestFailedEvent += bannerDidFailToReceiveAdWithErrorEvent;

            InMobiAndroid.setLogLevel(InMobiLogLevel.DEBUG);
        }
    }
    private void interstitialDidReceiveAdEvent()
    {
        isInterstitialReady = true;
        // showInterstitial runs after isInterstitialReady is set, so it shows at once instead of
        // reloading; presentOnLoad is cleared afterwards.
        if (presentOnLoad)
        {
            showInterstitial();
        }
        presentOnLoad = false;
        if (onAdLoaded != null)
        {
            onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
        }
    }
    private void interstitialDidFailToReceiveAdWithErrorEvent(IMErrorCode error)
    {
        // A failed load drops any pending show request, so a later load does not pop up an ad
        // unasked.
        presentOnLoad = false;
        isInterstitialReady = false;
        if (onAdFailedToLoad != null)
        {
            onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
        }
    }
    private void interstitialDidDismissScreenEvent()
    {
        presentOnLoad = false;
        isInterstitialReady = false;
        if (adDoneShowing != null)
        {
            adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
        }
    }
    private void interstitialDidFailToPresentScreenWithErrorEvent(string error)
    {
        isInterstitialReady = false;
    }
    /// <summary>
    /// Logs the parameters, then builds a "key,value" string. Each pass overwrites str, so only the
    /// last pair enumerated is kept. For example, pairs a:1 then b:2 give "b,2", and an empty
    /// dictionary gives an empty string.
    /// </summary>
    private void incentivisedAdDidCompleteWithParamsEvent(Dictionary<string, object> param)
    {
        Utils.logObject(param);
        string str = string.Empty;
        foreach (KeyValuePair<string, object> pair in param)
        {
            str = string.Format("{0},{1}", pair.Key, pair.Value);
        }
        if (rewardVidDone != null)
        {
            rewardVidDone(this, new RewardVidData(str));
        }
    }
    private void bannerDidReceiveAdEvent()
    {
        if (onAdLoaded != null)
        {
            onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
        }
    }

    private void bannerDidFailToReceiveAdWithErrorEvent(IMErrorCode error)
    {
        if (onAdFailedToLoad != null)
        {
            onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Banner));
        }
    }
    public void cacheBanner()
    {
    }
    /// <summary>
    /// Creates a banner on each call, using the configured position, size and refresh interval;
    /// hideBanner destroys it.
    /// </summary>
    public void showBanner()
    {
        InMobiAndroid.createBanner(adBannerPositon, androidID, adBannerSize, adBannerRefreshInterval);
    }
    public void hideBanner()
    {
        InMobiAndroid.destroyBanner();
    }
    public void cacheRewardVideo()
    {

    }

    public void showRewardVideo()
    {

    }
    /// <summary>
    /// Readiness is cleared first, so showInterstitial does not show anything until the new load
    /// callback arrives.
    /// </summary>
    public void cacheInterstitial()
    {
        isInterstitialReady = false;
        InMobiAndroid.loadInterstitial(androidID);
    }
    public void showInterstitial()
    {
        if (isInterstitialReady)
        {
            InMobiAndroid.showInterstitial();
        }
        else
        {
            presentOnLoad = true;
            cacheInterstitial();
        }
    }
    public string getName()
    {
        return "inmobi";
    }

    /// <summary>
    /// Reported false, which matches the empty reward-video methods.
    /// </summary>
    public bool hasVideoAd()
    {
        return false;
    }
    public bool hasInterstitialAd()
    {
        return true;
    }
    public bool hasBannerAd()
    {
        return true;
    }
}
