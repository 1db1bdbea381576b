/*
 * Adapts the Vungle plugin to the shared ad-network interface for video ads, as a persistent
 * singleton. Awake initializes the plugin with both IDs and subscribes to its ended and viewed
 * events, which raise adDoneShowing and rewardVidDone. cacheRewardVideo does not load anything; it
 * polls the plugin's availability for a bounded time and reports loaded or failed. Interstitials
 * play through the same call with false and are advertised only when
 * showNonIncentivizedAdsOnInterstitial is set.
 */
using UnityEngine;
using System.Collections;
using System;

public class VungleController : MonoBehaviour,IAdNetwork
{
    public static VungleController instance;
    public string iOSID = "YOUR_VUNGLE_APP_ID";
    public string androidID = "YOUR_VUNGLE_APP_ID";
    public float adTestInterval=0.5f;
		public float adLoadTimemout=3f;
    public bool showNonIncentivizedAdsOnInterstitial;
    public event EventHandler<AdEventParams> onAdLoaded;
    public event EventHandler<AdEventParams> onAdFailedToLoad;
    public event EventHandler<AdEventParams> adDoneShowing;
    public event EventHandler<RewardVidData> rewardVidDone;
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
            Vungle.init(androidID, iOSID);
            Vungle.onAdEndedEvent += onAdEnded;
            Vungle.onAdViewedEvent += onAdViewed;
        }
    }

    /// <summary>
    /// Polls isAdvertAvailable every adTestInterval seconds until adLoadTimemout is reached. With
    /// 0.5 and 3, that is about six checks, and a final check after the loop decides between loaded
    /// and failed.
    /// </summary>
    IEnumerator testIfFailed()
    {
        float time = 0f;
				float totalTime=0f;
        while (totalTime <= adLoadTimemout)
        {
            time += Time.deltaTime;
						totalTime+=Time.deltaTime;
            if (time >= adTestInterval)
            {
                time=0;
                if (Vungle.isAdvertAvailable())
                {
                    if (onAdLoaded != null)
                    {
                        onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
                    }
                    yield break;
                }
            }
            yield return null;
        }
        if(Vungle.isAdvertAvailable())
        {
            if (onAdLoaded != null)
            {
                onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
            }
        }
        else
        {
            if (onAdFailedToLoad != null)
            {
                onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
            }
        }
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
    public void cacheRewardVideo()
    {
        // Stops any earlier poll before starting a new one, so each request gets a single result.
        StopAllCoroutines();
        StartCoroutine(testIfFailed());
    }
    public void showRewardVideo()
    {
        Vungle.playAd(true, string.Empty);
    }
    public void cacheInterstitial()
    {
    }
    public void showInterstitial()
    {
        Vungle.playAd(false, string.Empty);
    }
    /// <summary>
    /// Every ended ad is reported as RewardVideo, including ads played by showInterstitial.
    /// </summary>
    private void onAdEnded()
    {
        if (adDoneShowing != null)
        {
            adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
        }
    }
    /// <summary>
    /// The reward is raised only when the whole video was watched, for example 30 of 30 seconds,
    /// and it carries an empty rewData. Watching 29 of 30 seconds raises nothing.
    /// </summary>
    private void onAdViewed(double timeWatched,double totalDuration)
    {
        if (timeWatched >= totalDuration)
        {
            if (rewardVidDone != null)
            {
                rewardVidDone(this, new RewardVidData(string.Empty));
            }
        }
    }
    public string getName()
    {
        return "vungle";
    }
    public bool hasVideoAd()
    {
        return true;
    }
    public bool hasInterstitialAd()
    {
        return showNonIncentivizedAdsOnInterstitial;
    }
    public bool hasBannerAd()
    {
        return false;
    }
}
