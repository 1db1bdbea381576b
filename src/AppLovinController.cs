/*
 * Wraps the AppLovin plugin as a persistent singleton ad network that serves banners,
 * interstitials and rewarded videos. Awake sets the SDK key, initializes the SDK and registers
 * this GameObject as the listener, so the plugin's string events arrive in
 * onAppLovinEventReceived. That method updates the loaded flags and raises the shared load, fail,
 * done and reward events. A show call for an ad that is not yet loaded sets a show-on-load flag
 * and starts a load, and the matching load event then shows the ad. Banner load state is not
 * reported directly; a coroutine polls it instead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AppLovinController : MonoBehaviour,IAdNetwork
{

    /// <summary>
    /// Passed to the SDK only in Awake, so it must be set before the object wakes.
    /// </summary>
    public string sdkKey="YOUR_APPLOVIN_SDK_KEY";
    public adPosition adBannerPosition;
    public static AppLovinController instance;
    /// <summary>
    /// The loaded flags are set by the plugin's load events and cleared by failure or hide events.
    /// The show-on-load flags remember a show request made before the ad was ready.
    /// </summary>
    private bool interstitialLoaded;
    private bool rewardVideLoaded;
    private bool showOnLoadInterstitial;
    private bool showOnLoadRewardVideo;
    /// <summary>
    /// Set only by the LOADEDBANNER and LOADBANNERFAILED events, and read by the polling coroutine.
    /// </summary>
    private bool bannerLoaded;
    /// <summary>
    /// Polling step and total time budget, in seconds, used by testIfBannerIsLoaded.
    /// </summary>
    public float adBannerTestInterval=0.5f;
		public float adBannerTestTime=3f;
    public enum adPosition
    {
        BOTTOM_CENTER,
        TOP_LEFT,
        TOP_RIGHT,
        TOP_CENTER,
        BOTTOM_LEFT,
        BOTTOM_RIGHT,
        MID_LEFT,
        MID_CENTER,
        MID_RIGHT
    }
    public event EventHandler<AdEventParams> onAdLoaded;
    public event EventHandler<AdEventParams> onAdFailedToLoad;
    public event EventHandler<AdEventParams> adDoneShowing;
    public event EventHandler<RewardVidData> rewardVidDone;
    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys later copies, so the SDK
    /// setup runs only for the surviving instance.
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
            AppLovin.SetSdkKey(sdkKey);
            AppLovin.InitializeSdk();
            // Registers this GameObject by name as the receiver of plugin events, which arrive in
            // onAppLovinEventReceived.
            AppLovin.SetUnityAdListener(gameObject.name);
        }
    }
    /// <summary>
    /// Dispatches on the exact event string. The one exception is the reward event, which is
    /// matched with Contains and forwards the whole string as the reward data.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        Debug.Log("event: "+ev);
        if (ev.Equals("DISPLAYEDINTER"))
        {
            
        }
        else if (ev.Equals("HIDDENINTER"))
        {
            // After an interstitial closes, the flag is cleared and the next one is preloaded, so
            // a later showInterstitial can play it without waiting.
            interstitialLoaded = false;
            AppLovin.PreloadInterstitial();
            if (adDoneShowing != null)
            {
                adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
            }
        }
        else if (ev.Equals("LOADEDINTER"))
        {
            interstitialLoaded = true;
            // A show request made while loading is honored here and then cleared. Because
            // interstitialLoaded is already true, showInterstitial shows directly instead of
            // reloading.
            if (showOnLoadInterstitial)
            {
                showInterstitial();
                showOnLoadInterstitial = false;
            }
            if (onAdLoaded != null)
            {
                onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
            }
        }
        else if (ev.Equals("LOADINTERFAILED"))
        {
            interstitialLoaded = false;
            // Failure also drops any pending show request, so a later successful load does not
            // display an ad nobody asked for.
            showOnLoadInterstitial = false;
            if (onAdFailedToLoad != null)
            {
                onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
            }
        }
        else if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            if (rewardVidDone != null)
            {
                rewardVidDone(this, new RewardVidData(ev));
            }
        }
        else if (ev.Equals("LOADEDREWARDED"))
        {
            rewardVideLoaded = true;
            if (showOnLoadRewardVideo)
            {
                showRewardVideo();
                showOnLoadRewardVideo = false;
            }
            if (onAdLoaded != null)
            {
                onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
            }
        }
        else if (ev.Equals("LOADREWARDEDFAILED"))
        {
            rewardVideLoaded = false;
            showOnLoadRewardVideo = false;
            if (onAdFailedToLoad != null)
            {
                onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
            }
        }
        else if (ev.Equals("HIDDENREWARDED"))
        {
            rewardVideLoaded = false;
            // The rewarded video is reloaded right after closing, the same way the interstitial
            // case preloads.
            AppLovin.LoadRewardedInterstitial();
            if (adDoneShowing != null)
            {
                adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
            }
        }
        else if (ev.Equals("LOADBANNERFAILED"))
        {
            bannerLoaded = false;
        }
        else if (ev.Equals("LOADEDBANNER"))
        {
            bannerLoaded = true;
        }
        else if (ev.Equals("VIDEOBEGAN"))
        {
            // Game time and audio are paused while a video plays. VIDEOSTOPPED restores timeScale
            // to 1, not to whatever value it had before.
            Time.timeScale = 0;
            AudioListener.pause = true;
        }
        else if (ev.Equals("VIDEOSTOPPED"))
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }
    /// <summary>
    /// Checks bannerLoaded every adBannerTestInterval seconds, for up to adBannerTestTime seconds.
    /// With 0.5 and 3, it checks about six times and raises onAdLoaded at the first hit. If no hit
    /// occurs, it reports loaded or failed once after the loop.
    /// </summary>
    IEnumerator testIfBannerIsLoaded()
    {
        float time=0f;
        float totalTime=0f;
        while(totalTime<=adBannerTestTime)
        {
            time+=Time.deltaTime;
            totalTime+=Time.deltaTime;
            if(time>=adBannerTestInterval)
            {
                time=0;
                if(bannerLoaded)
                {
                    if (onAdLoaded != null)
                    {
                        onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
                    }
                    yield break;
                }
            }
            yield return null;
        }
        if(bannerLoaded)
        {
            if (onAdLoaded != null)
            {
                onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
            }
        }
        else
        {
            if (onAdFailedToLoad != null)
            {
                onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Banner));
            }
        }
    }
    /// <summary>
    /// No load call is made here; this only starts the poll, so the result depends on the banner
    /// events the plugin sends.
    /// </summary>
    public void cacheBanner()
    {
        StartCoroutine(testIfBannerIsLoaded());
    }
    public string getName()
    {
        return "applovin";
    }
    /// <summary>
    /// Maps the configured position to the x/y pair that AppLovin.ShowAd takes. The initial values
    /// equal the BOTTOM_CENTER pair.
    /// </summary>
    public void showBanner()
    {
        float x = -10000;
        float y = -50000;

        switch (adBannerPosition)
        {
            case adPosition.BOTTOM_CENTER:
                x = -10000;
                y = -50000;
                break;
            case adPosition.BOTTOM_LEFT:
                x = -20000;
                y = -50000;
                break;
            case adPosition.BOTTOM_RIGHT:
                x = -30000;
                y = -50000;
                break;
            case adPosition.MID_CENTER:
                x = -10000;
                y = -10000;
                break;
            case adPosition.MID_LEFT:
                x = -20000;
                y = -10000;
                break;
            case adPosition.MID_RIGHT:
                x = -30000;
                y = -10000;
                break;
            case adPosition.TOP_CENTER:
                x = -10000;
                y = -40000;
                break;
            case adPosition.TOP_LEFT:
                x = -20000;
                y = -40000;
                break;
            case adPosition.TOP_RIGHT:
                x = -30000;
                y = -40000;
                break;
        }
        AppLovin.ShowAd(x, y);
    }
    public void hideBanner()
    {
        AppLovin.HideAd();
    }
    public void cacheRewardVideo()
    {
        AppLovin.LoadRewardedInterstitial();
    }
    /// <summary>
    /// If the video is not loaded, this flags a pending show and requests a load; the
    /// LOADEDREWARDED event then shows it.
    /// </summary>
    public void showRewardVideo()
    {
        if (rewardVideLoaded)
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else
        {
            showOnLoadRewardVideo = true;
            cacheRewardVideo();
        }
    }
    public void cacheInterstitial()
    {
        AppLovin.PreloadInterstitial();
    }
    public void showInterstitial()
    {
        if (interstitialLoaded)
        {
            AppLovin.ShowInterstitial();
        }
        else
        {
            showOnLoadInterstitial = true;
            cacheInterstitial();
        }
    }
    /// <summary>
    /// All three formats are reported as supported, regardless of load state.
    /// </summary>
    public bool hasVideoAd()
    {
        return true;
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
