/*
 * Adapts the RevMob SDK to the shared ad-network interface for banners and fullscreen
 * interstitials, as a persistent singleton that also receives the SDK's listener callbacks.
 * Banners are kept per scene in a static dictionary keyed by the loaded scene name; each is
 * created on cache or show and reused afterwards. An optional coroutine periodically releases
 * banners that belong to other scenes, and hideBanner can release the current one. The callback
 * type strings "Banner" and "Fullscreen" are mapped to the common load and fail events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class RevMobController : MonoBehaviour, IRevMobListener,IAdNetwork {
	private RevMob revmob = null;
    /// <summary>
    /// Created lazily by registerdBanners, so assigning null makes the next read create an empty
    /// dictionary.
    /// </summary>
    private static Dictionary<string, RevMobBanner> _registerdBanners;
    public static RevMobController instance = null;
    public string androidMediaID = "YOUR_REVMOB_ANDROID_MEDIA_ID";
    public string iOSMediaID = "YOUR_REVMOB_IOS_MEDIA_ID";
    /// <summary>
    /// Position and size are cast to int when passed to CreateBanner, which drops any fraction; for
    /// example, a width of 583.7 becomes 583.
    /// </summary>
    public Rect bannerRect = new Rect(0f, 0f, 583f, 72f);
    public ScreenOrientation[] screenOrientations;
    public bool enableReleasingBanners=false;
    public bool releaseOnHide=false;
    public RevMob.Position bannerPosition;
    /// <summary>
    /// Seconds between release sweeps in releaseTimedoOutBanners.
    /// </summary>
    public float hiddenBannerLiveTime = 90f;

    public event EventHandler<AdEventParams> onAdLoaded;
    public event EventHandler<AdEventParams> onAdFailedToLoad;
    public event EventHandler<AdEventParams> adDoneShowing;
    public event EventHandler<RewardVidData> rewardVidDone;

    public static Dictionary<string, RevMobBanner> registerdBanners
    {
        get
        {
            if (_registerdBanners == null)
            {
                _registerdBanners = new Dictionary<string, RevMobBanner>();
            }
            return _registerdBanners;
        }
        set
        {
            _registerdBanners = value;
        }
    }
    /// <summary>
    /// Key for the current scene's banner. Scenes that share a name also share one entry.
    /// </summary>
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
            // The media IDs are keyed by platform and passed to RevMob.Start together with this
            // GameObject's name.
            Dictionary<string, string> appIds = new Dictionary<string, string>(2);
            appIds.Add("Android", androidMediaID);
            appIds.Add("IOS", iOSMediaID);
            revmob = RevMob.Start(appIds, gameObject.name);
        }
    }
    void Start()
    {
        // Stops any earlier sweep before possibly starting one, so Start leaves at most one sweep
        // loop running.
        StopAllCoroutines();
        if (enableReleasingBanners)
        {
            StartCoroutine(releaseTimedoOutBanners());
        }
    }
    /// <summary>
    /// After each wait, releases and removes every banner whose key is not the current scene, then
    /// restarts itself while releasing is still enabled. With a 90-second wait, a banner from a
    /// scene that was left is freed at the next sweep, within 90 seconds.
    /// </summary>
    IEnumerator releaseTimedoOutBanners()
    {
        yield return new WaitForSeconds(hiddenBannerLiveTime);
        // The matches are copied to a list first, because removing entries from the dictionary
        // while enumerating it would throw.
        List<KeyValuePair<string, RevMobBanner>>itemsToRemove=(from f in registerdBanners where f.Key!=sceneBannerId select f).ToList();
        foreach(KeyValuePair<string,RevMobBanner> item in itemsToRemove)
        {
            item.Value.Release();
            registerdBanners.Remove(item.Key);
        }
        if (enableReleasingBanners)
        {
            StartCoroutine(releaseTimedoOutBanners());
        }
    }
    public void SessionIsStarted() {

	}
	public void SessionNotStarted(string revMobAdType) {

	}
	/// <summary>
	/// Only "Banner" and "Fullscreen" are mapped; any other ad type string raises nothing.
	/// AdDidFail follows the same rule.
	/// </summary>
	public void AdDidReceive(string revMobAdType) {
		if (revMobAdType.Equals("Banner") ) {
			if (onAdLoaded != null)
			{
				onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
			}
		}
		else if (revMobAdType.Equals("Fullscreen") ) {
			if (onAdLoaded != null)
			{
				onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
			}
		}
	}
	public void AdDidFail(string revMobAdType) {
		if (revMobAdType.Equals("Banner") ) {
			if (onAdFailedToLoad != null)
			{
				onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Banner));
			}
		}
		else if (revMobAdType.Equals("Fullscreen") ) {
			if (onAdFailedToLoad != null)
			{
				onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
			}
		}
	}
	public void AdDisplayed( string revMobAdType) {

	}
	/// <summary>
	/// A click raises adDoneShowing as an interstitial, just like closing, whatever the ad type.
	/// </summary>
	public void UserClickedInTheAd(string revMobAdType) {
		if (adDoneShowing!=null) {
			adDoneShowing(this,new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
	}
	public void UserClosedTheAd( string revMobAdType) {
		if (adDoneShowing!=null) {
			adDoneShowing(this,new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
	}
	public void InstallDidReceive( string message) {

	}
	public void InstallDidFail( string message) {

	}
	public void EulaIsShown() {

	}
	public void EulaAccepted() {

	}
	public void EulaRejected() {

	}

    /// <summary>
    /// If the current scene has no banner, this creates and stores one, and the SDK's AdDidReceive
    /// callback reports it later. If a banner already exists, loaded is reported at once.
    /// </summary>
    public void cacheBanner()
    {
        if (!registerdBanners.ContainsKey(sceneBannerId))
        {
            RevMobBanner newBanner = revmob.CreateBanner(bannerPosition, (int)bannerRect.x, (int)bannerRect.y, (int)bannerRect.width, (int)bannerRect.height);
            registerdBanners.Add(sceneBannerId,newBanner);
        }
        else
        {
            if (onAdLoaded != null)
            {
                onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Banner));
            }
        }
    }
    /// <summary>
    /// Reuses the scene's banner or creates and registers one, so repeated shows do not create
    /// duplicates.
    /// </summary>
    public void showBanner()
    {
        RevMobBanner currentBanner;
        if (!registerdBanners.ContainsKey(sceneBannerId))
        {  
            currentBanner = revmob.CreateBanner(bannerPosition, (int)bannerRect.x, (int)bannerRect.y, (int)bannerRect.width, (int)bannerRect.height);
            registerdBanners.Add(sceneBannerId,currentBanner);
        }
        else
        {
            currentBanner = registerdBanners[sceneBannerId];
        }
        currentBanner.Show();
    }
    /// <summary>
    /// Does nothing if the scene has no banner. With releaseOnHide set, the banner is freed and
    /// removed, so the next show creates a new one.
    /// </summary>
    public void hideBanner()
    {
        if (registerdBanners.ContainsKey(sceneBannerId))
        {
            RevMobBanner currentBanner = registerdBanners[sceneBannerId];
            currentBanner.Hide();
            if (releaseOnHide)
            {
                currentBanner.Release();
                registerdBanners.Remove(sceneBannerId);
            }
        }
    }
    public void cacheRewardVideo()
    {

    }

    public void showRewardVideo()
    {

    }
    /// <summary>
    /// The load result is reported through AdDidReceive or AdDidFail with the type "Fullscreen".
    /// </summary>
    public void cacheInterstitial()
    {
        revmob.CreateFullscreen();
    }
    public void showInterstitial()
    {
        revmob.ShowFullscreen();
    }
    public string getName() {
		return "revmob";
	}

	public bool hasVideoAd() {
		return false;
	}

	public bool hasInterstitialAd() {
		return true;
	}

	public bool hasBannerAd() {
		return true;
	}
}
