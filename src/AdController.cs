using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;

public class AdController : MonoBehaviour {
	public static AdController instance;
	public enum TypeOfAd { Banner, Iterstitial, RewardVideo };
	public string gameID = "1";

	private string adDataRequestURL = "http://ads.example/api/v1/{0}/{1}";// use format to specify gameId and os name
	public int removeAdOnFails = 3;// stop switching to this network ads after this amount of failed requests to load this network ad
	public float eventFailedTimeOut = 4f;// timeout before failing to load add if not loaded nor failed yet
	public bool hideBannerOnLoad = true;// by default we hide banner on loading new scene
	public string defaultResponse = "{\"show\":1,\"rate\":5,\"minimum_rate\":600,\"networks\":[{\"name\":\"admob\",\"interstitial\":5,\"banner\":5,\"reward_video\":0},{\"name\":\"chartboost\",\"interstitial\":5,\"banner\":0,\"reward_video\":5},{\"name\":\"applovin\",\"interstitial\":5,\"banner\":5,\"reward_video\":5},{\"name\":\"vungle\",\"interstitial\":0,\"banner\":0,\"reward_video\":5},{\"name\":\"revmob\",\"interstitial\":5,\"banner\":5,\"reward_video\":0},{\"name\":\"inmobi\",\"interstitial\":5,\"banner\":5,\"reward_video\":0}]}";

	private bool showAds = true;// can be set from the server to hide all ads in this game
	private int adRate = 5;
	private int minAdRate = 600;
	private List<AdNetwork> adNetworks = new List<AdNetwork>();
	private int currentAdCounter;
	private float prevInterShowTime;
	private AdNetwork currSelectedBanner;
	private AdNetwork currSelectedInterstitial;
	private AdNetwork currSelectedRewardVid;

	private bool isBannerLoading;
	private bool isInterstitialLoading;
	private bool isRewardVideoLoading;

	private bool showBannerOnLoad;// flag to specify if banner should be shown after it is loaded
	private bool showInterstitialOnLoad;
	private bool showRewardVideoOnLoad;
	private bool showForceInterstitialOnLoad;

	private List<EventHandler<AdEventParams>> adDoneShowing;
	private List<EventHandler<RewardVidData>> rewardComplete;
	private List<EventHandler<AdEventParams>> noAdAvailable;

	private bool showBannerRequested;// flag to mark whether the banner was yet requested to be shown from our code - we need this in case of showing or hiding banner temporary

	private IEnumerator bannerTimeoutCoroutine;// coroutine for failing to load banner automatically if it was not loaded not failed yet
	private IEnumerator interstitialTimoutCoroutine;// coroutine for failing to load interstitial automatically if it was not loaded not failed yet
	private IEnumerator rewardvidTimeoutCoroutine;// coroutine for failing to load rewardvideo automatically if it was not loaded not failed yet

	void Awake() {
		if(instance != null) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);

		string os = "";
		#if UNITY_IOS
		os = "ios";
		#elif UNITY_ANDROID
		os = "android";
		#endif
		adDataRequestURL = string.Format(adDataRequestURL, gameID, os);

		currentAdCounter = 0;
		List<IAdNetwork> adNetworksTmp = new List<IAdNetwork>(transform.childCount);
		GetComponentsInChildren<IAdNetwork>(false, adNetworksTmp);

		StartCoroutine(initAdData(adNetworksTmp));

		adDoneShowing = new List<EventHandler<AdEventParams>>();
		rewardComplete = new List<EventHandler<RewardVidData>>();
		noAdAvailable = new List<EventHandler<AdEventParams>>();

		bannerTimeoutCoroutine = timeoutAdBanner();
		interstitialTimoutCoroutine = timeoutAdInterstitial();
		rewardvidTimeoutCoroutine = timeoutRewardVideo();
	}

	IEnumerator initAdData(List<IAdNetwork> adNetworksTmp) {
		WWW www = new WWW(adDataRequestURL);
		yield return www;
		string data;
		if(string.IsNullOrEmpty(www.error)) {
			data = www.text;
		}
		else {
			data = defaultResponse;
			Debug.Log(www.error);
		}

		adNetworks = new List<AdNetwork>(adNetworksTmp.Count);
		try {
			JSONNode json = JSON.Parse(data);
			showAds = json["show"].AsBool;
			adRate = json["rate"].AsInt;
			minAdRate = json["minimum_rate"].AsInt;
			JSONArray networks = json["networks"].AsArray;
			if(networks.Count == 0) {
				data = defaultResponse;
				json = JSON.Parse(data);
				networks = json["networks"].AsArray;
			}

			for(int i = 0; i < networks.Count; i++) {
				string networkName = networks[i]["name"].Value;
				IAdNetwork network = null;
				for(int j = adNetworksTmp.Count - 1; j > -1; j--){
					if(adNetworksTmp[j].getName().Equals(networkName)) {
						network = adNetworksTmp[j];
						break;
					}
				}
				if(network != null) {
					adNetworks.Add(new AdNetwork(network, networks[i]["interstitial"].AsInt, networks[i]["banner"].AsInt, networks[i]["reward_video"].AsInt));
					network.onAdFailedToLoad += onAdFailedToLoad;
					network.onAdLoaded += onAdLoaded;
					network.adDoneShowing += onAdDone;
					network.rewardVidDone += onRewardDone;
				}
			}
		}
		catch(Exception e) {
			Debug.Log(e.Message);

			// there was a problem getting the data for some reason
			// no servre response.. no internet connection or bad protocol - using default equal distribution response
			for(int i = adNetworksTmp.Count - 1; i > -1; i--){
				adNetworks.Add(new AdNetwork(adNetworksTmp[i], 5, 5, 5));
				adNetworksTmp[i].onAdFailedToLoad += onAdFailedToLoad;
				adNetworksTmp[i].onAdLoaded += onAdLoaded;
				adNetworksTmp[i].adDoneShowing += onAdDone;
				adNetworksTmp[i].rewardVidDone += onRewardDone;
			}
			removeInvalidNetworks();
			yield break;
		}

		removeInvalidNetworks();
	}

	void OnLevelWasLoaded(int level) {
		if(hideBannerOnLoad) {
			hideBanner();
		}
	}

	/*****Load the banner ad. Depending on response it will load from admob, applovin or chartboost ******/
	public void loadBanner() {
		if(!showAds)
			return;

		if(isBannerLoading) {
			return;
		}

		if(currSelectedBanner != null) {
			hideBanner();
		}

		showBannerRequested = false;
		currSelectedBanner = GetAdNetwork(TypeOfAd.Banner);
		
		if(currSelectedBanner != null) {
			isBannerLoading = true;
			currSelectedBanner.adNetwork.cacheBanner();
			if(currSelectedBanner.adNetwork.getName().Equals("inmobi") || currSelectedBanner.adNetwork.getName().Equals("revmob")) {
				isBannerLoading = false;
				if(showBannerOnLoad) {
					showBannerOnLoad = false;
					showBanner();
				}
			}
			else {
				StopCoroutine(bannerTimeoutCoroutine);
				bannerTimeoutCoroutine = timeoutAdBanner();
				StartCoroutine(bannerTimeoutCoroutine);
			}
		}
		else {
			// activate no ad event that not one of the networks was able to get any ad.
			onNoAd(this, new AdEventParams(TypeOfAd.Banner));
		}
	}

	/*****Show Banner ad if it was loaded ******/
	public void showBanner() {
		if(!showAds)
			return;

		if(isBannerLoading) {
			showBannerOnLoad = true;
			return;
		}
		
		if(currSelectedBanner == null) {
			loadBanner();
		}
		if(isBannerLoading) {
			showBannerOnLoad = true;
			return;
		}
		
		if(currSelectedBanner != null) {
			showBannerRequested = true;
			currSelectedBanner.adNetwork.showBanner();
			if(currSelectedBanner.adNetwork.getName().Equals("inmobi") || currSelectedBanner.adNetwork.getName().Equals("revmob")) {
				StopCoroutine(bannerTimeoutCoroutine);
				bannerTimeoutCoroutine = timeoutAdBanner();
				StartCoroutine(bannerTimeoutCoroutine);
			}
		}
	}
	
	/*****Hide/remove current the banner - If banner is changed or the cache time has elapsed we hide it ******/
	public void hideBanner() {
		if(currSelectedBanner != null) {
			showBannerRequested = false;
			showBannerOnLoad = false;
			isBannerLoading = false;
			currSelectedBanner.adNetwork.hideBanner();
			currSelectedBanner = null;
		}
	}

	private void tempHideBanner() {
		if(currSelectedBanner != null) {
			showBannerOnLoad = false;
			currSelectedBanner.adNetwork.hideBanner();
		}
	}

	private void restoreBanner() {
		if(currSelectedBanner != null) {
			currSelectedBanner.adNetwork.showBanner();
		}
	}

	/*****Load the interstitial ad. Depending on response it will load from admob, applovin or chartboost ******/
	public void loadInterstitial() {
		currSelectedInterstitial = GetAdNetwork(TypeOfAd.Iterstitial);
		
		if(currSelectedInterstitial != null) {
			isInterstitialLoading = true;
			currSelectedInterstitial.adNetwork.cacheInterstitial();
			StopCoroutine(interstitialTimoutCoroutine);
			interstitialTimoutCoroutine = timeoutAdInterstitial();
			StartCoroutine(interstitialTimoutCoroutine);
		}
		else {
			// activate no ad event that not one of the networks was able to get any ad.
			onNoAd(this, new AdEventParams(TypeOfAd.Iterstitial));
		}
	}
	
	/*****Show interstitial ad if it was loaded ******/
	public void showInterstitial() {
		if(currSelectedInterstitial == null) {
			loadInterstitial();
		}
		
		if(currSelectedInterstitial == null) {
			return;
		}
		if(isInterstitialLoading) {
			showInterstitialOnLoad = true;
			return;
		}
		float deltaInterTime = Time.time - prevInterShowTime;
		if(currentAdCounter % adRate != 0 && deltaInterTime < minAdRate) {
			currentAdCounter++;
		}
		else {
			currentAdCounter++;
		}
		if(currentAdCounter % adRate == 0 && deltaInterTime >= minAdRate) {
			prevInterShowTime = Time.time;
			tempHideBanner();
			if(currSelectedBanner != null) {
				// there seems to be a bug with admob/chartboost and/or applovin that shows the banner again over the inter ad when we showInterAdDelayed ad after hiding the banner from code
				StartCoroutine(showInterAdDelayed(1.5f));
			}
			else {
				currSelectedInterstitial.adNetwork.showInterstitial();
				currSelectedInterstitial = null;
			}
		}
		else {
			// we need to make onAdDone event manually to emulate user watching the whole interstitial ad
			onAdDone(this, new AdEventParams(TypeOfAd.Iterstitial));
		}
	}
	
	/*****Load the Reward Video ad. Depending on response it will load from admob, applovin or chartboost ******/
	public void loadRewardVid() {
		if(isRewardVideoLoading) {
			return;
		}
		
		currSelectedRewardVid = GetAdNetwork(TypeOfAd.RewardVideo);
		
		if(currSelectedRewardVid != null) {
			isRewardVideoLoading = true;
			currSelectedRewardVid.adNetwork.cacheRewardVideo();
			StopCoroutine(rewardvidTimeoutCoroutine);
			rewardvidTimeoutCoroutine = timeoutRewardVideo();
			StartCoroutine(rewardvidTimeoutCoroutine);
		}
		else {
			// activate no ad event that not one of the networks was able to get any ad.
			onNoAd(this, new AdEventParams(TypeOfAd.RewardVideo));
		}
	}
	
	/*****Show Reward Video ad if it was loaded ******/
	public void showRewardVid() {
		if(isRewardVideoLoading) {
			showRewardVideoOnLoad = true;
			return;
		}
		
		if(currSelectedRewardVid == null) {
			loadRewardVid();
		}

		if(currSelectedRewardVid == null) {
			return;
		}
		if(isRewardVideoLoading) {
			showRewardVideoOnLoad = true;
			return;
		}

		tempHideBanner();
		if(currSelectedBanner != null) {
			// there seems to be a bug with admob/chartboost and/or applovin that shows the banner again over the inter ad when we showInterAdDelayed ad after hiding the banner from code
			StartCoroutine(showRewAdDelayed(1.5f));
		}
		else {
			currSelectedRewardVid.adNetwork.showRewardVideo();
		}
	}

	/*** Shows interstitial ad ignoring frequency rate and cooldown time. Does not hide existing banner. ***/
	public void showForcedInterstitial() {
		if(isInterstitialLoading) {
			showForceInterstitialOnLoad = true;
			return;
		}
		
		if(currSelectedInterstitial == null) {
			loadInterstitial();
		}
		
		if(currSelectedInterstitial == null) {
			return;
		}
		if(isInterstitialLoading) {
			showForceInterstitialOnLoad = true;
			return;
		}

		prevInterShowTime = Time.time;
		tempHideBanner();
		if(currSelectedBanner != null) {
			// there seems to be a bug with admob/chartboost and/or applovin that shows the banner again over the inter ad when we showInterAdDelayed ad after hiding the banner from code
			StartCoroutine(showInterAdDelayed(1.5f));
		}
		else {
			currSelectedInterstitial.adNetwork.showInterstitial();
		}
		currentAdCounter ++;
	}
	
	/******Helper methods *******/
	IEnumerator showInterAdDelayed(float delay) {
		yield return new WaitForSeconds(delay);
		if(currSelectedInterstitial == null) yield break;
		currSelectedInterstitial.adNetwork.showInterstitial();
		currSelectedInterstitial = null;
	}
	
	IEnumerator showRewAdDelayed(float delay) {
		yield return new WaitForSeconds(delay);
		if(currSelectedRewardVid == null) yield break;
		currSelectedRewardVid.adNetwork.showRewardVideo();
	}
	
	private void onAdFailedToLoad(object sender, AdEventParams ad) {
		int removedWeight = 0;
		bool removeNetwork = false;
		AdNetwork selectedAdNetwork = null;
		switch(ad.adEvent) {
		case TypeOfAd.Banner:
			if(currSelectedBanner == null || (sender as IAdNetwork) != currSelectedBanner.adNetwork) {
				return;
			}

			StopCoroutine(bannerTimeoutCoroutine);
			isBannerLoading = false;
			selectedAdNetwork = currSelectedBanner;
			removedWeight = selectedAdNetwork.bannerW;
			if(++selectedAdNetwork.bannerFails >= removeAdOnFails) {
				removeNetwork = true;
			}
			selectedAdNetwork.bannerW = 0;
			currSelectedBanner = null;
			if(showBannerRequested) {
				showBannerRequested = false;
				showBannerOnLoad = true;
			}
			loadBanner();
			if(!removeNetwork) {
				selectedAdNetwork.bannerW = removedWeight;
			}
			break;
		case TypeOfAd.Iterstitial:
			if(currSelectedInterstitial == null || (sender as IAdNetwork) != currSelectedInterstitial.adNetwork) {
				return;
			}

			StopCoroutine(interstitialTimoutCoroutine);
			isInterstitialLoading = false;
			selectedAdNetwork = currSelectedInterstitial;
			removedWeight = selectedAdNetwork.interstitialW;
			if(++selectedAdNetwork.interstitialFails >= removeAdOnFails) {
				removeNetwork = true;
			}
			selectedAdNetwork.interstitialW = 0;
			currSelectedInterstitial = null;
			loadInterstitial();
			if(!removeNetwork) {
				selectedAdNetwork.interstitialW = removedWeight;
			}
			break;
		case TypeOfAd.RewardVideo:
			if(currSelectedRewardVid == null || (sender as IAdNetwork) != currSelectedRewardVid.adNetwork) {
				return;
			}

			StopCoroutine(rewardvidTimeoutCoroutine);
			isRewardVideoLoading = false;
			selectedAdNetwork = currSelectedRewardVid;
			removedWeight = selectedAdNetwork.rewardW;
			if(++selectedAdNetwork.rewardVideoFails >= removeAdOnFails) {
				removeNetwork = true;
			}
			selectedAdNetwork.rewardW = 0;
			currSelectedRewardVid = null;
			loadRewardVid();
			if(!removeNetwork) {
				selectedAdNetwork.rewardW = removedWeight;
			}
			break;
		}
	}
	
	private void onAdLoaded(object sender, AdEventParams ad) {
		switch(ad.adEvent) {
		case TypeOfAd.Banner:
			IAdNetwork adNetworkSender = (sender as IAdNetwork);
			if(currSelectedBanner == null) {
				if(adNetworkSender != null) {
					adNetworkSender.hideBanner();// hide banner in case banner was hidden/destroyed because of time cache or anything else
				}
				return;
			}
			if(adNetworkSender != currSelectedBanner.adNetwork) {
				if(adNetworkSender != null) {
					adNetworkSender.hideBanner();// hide banner in case banner was hidden/destroyed because of time cache or anything else
				}
				return;
			}
			
			StopCoroutine(bannerTimeoutCoroutine);
			currSelectedBanner.bannerFails = 0;
			isBannerLoading = false;
			if(showBannerOnLoad) {
				showBannerOnLoad = false;
				showBanner();
			}
			break;
		case TypeOfAd.Iterstitial:
			if(currSelectedInterstitial == null) {
				return;
			}
			if((sender as IAdNetwork) != currSelectedInterstitial.adNetwork) {
				return;
			}
			
			StopCoroutine(interstitialTimoutCoroutine);
			currSelectedInterstitial.interstitialFails = 0;
			isInterstitialLoading = false;
			if(showInterstitialOnLoad) {
				showInterstitialOnLoad = false;
				showInterstitial();
			}
			if(showForceInterstitialOnLoad) {
				showForceInterstitialOnLoad = false;
				showForcedInterstitial();
			}
			break;
		case TypeOfAd.RewardVideo:
			if( currSelectedRewardVid == null ) {
				return;
			}
			if((sender as IAdNetwork) != currSelectedRewardVid.adNetwork) {
				return;
			}
			
			StopCoroutine(rewardvidTimeoutCoroutine);
			currSelectedRewardVid.rewardVideoFails = 0;
			isRewardVideoLoading = false;
			if(showRewardVideoOnLoad) {
				showRewardVideoOnLoad = false;
				showRewardVid();
			}
			break;
		}
	}

	private void removeInvalidNetworks() {
		for(int i = 0; i < adNetworks.Count; i ++) {
			if(!adNetworks[i].adNetwork.hasBannerAd()) {
				adNetworks[i].bannerW = 0;
			}
			if(!adNetworks[i].adNetwork.hasInterstitialAd()) {
				adNetworks[i].interstitialW = 0;
			}
			if(!adNetworks[i].adNetwork.hasVideoAd()) {
				adNetworks[i].rewardW = 0;
			}
		}
	}

	/*** chooses random network depending on their weights and returns that network ***/
	private AdNetwork GetAdNetwork(TypeOfAd adType) {
		int num = 0;
		for(int i = 0; i < adNetworks.Count; i ++) {
			if(adType == TypeOfAd.Banner) {
				num += adNetworks[i].bannerW;
			}
			else if(adType == TypeOfAd.Iterstitial) {
				num += adNetworks[i].interstitialW;
			}
			else if(adType == TypeOfAd.RewardVideo) {
				num += adNetworks[i].rewardW;
			}
		}
		int randNum = UnityEngine.Random.Range(0, num);
		AdNetwork network = null;
		switch(adType) {
		case TypeOfAd.Banner:
			for(int i = 0; i < adNetworks.Count; i ++) {
				if(randNum < adNetworks[i].bannerW) {
					network = adNetworks[i];
					break;
				}
				randNum -= adNetworks[i].bannerW;
			}
			break;
		case TypeOfAd.Iterstitial:
			for(int i = 0; i < adNetworks.Count; i ++) {
				if(randNum < adNetworks[i].interstitialW) {
					network = adNetworks[i];
					break;
				}
				randNum -= adNetworks[i].interstitialW;
			}
			break;
		case TypeOfAd.RewardVideo:
			for(int i = 0; i < adNetworks.Count; i ++) {
				if(randNum < adNetworks[i].rewardW) {
					network = adNetworks[i];
					break;
				}
				randNum -= adNetworks[i].rewardW;
			}
			break;
		}
		
		return network;
	}

	private IEnumerator timeoutAdBanner() {
		yield return new WaitForSeconds(eventFailedTimeOut);
	}

	private IEnumerator timeoutAdInterstitial() {
		yield return new WaitForSeconds(eventFailedTimeOut);
	}

	private IEnumerator timeoutRewardVideo() {
		yield return new WaitForSeconds(eventFailedTimeOut);
		if(currSelectedRewardVid != null) {
			onAdFailedToLoad(currSelectedRewardVid.adNetwork, new AdEventParams(TypeOfAd.RewardVideo));
		}
	}

	public void subscribeToAdDoneEvent(EventHandler<AdEventParams> eventHandler) {
		adDoneShowing.Add(eventHandler);
	}
	public void subscribeToRewardDoneEvent(EventHandler<RewardVidData> eventHandler) {
		rewardComplete.Add(eventHandler);
	}
	public void subscribeToNoAdAvailableEvent(EventHandler<AdEventParams> eventHandler) {
		noAdAvailable.Add(eventHandler);
	}

	public void unsubscribeFromAdDoneEvent(EventHandler<AdEventParams> eventHandler) {
		adDoneShowing.Remove(eventHandler);
	}
	public void unsubscribeFromRewardDoneEvent(EventHandler<RewardVidData> eventHandler) {
		rewardComplete.Remove(eventHandler);
	}
	public void unsubscribeFromNoAdAvailableEvent(EventHandler<AdEventParams> eventHandler) {
		noAdAvailable.Remove(eventHandler);
	}

	private void onAdDone(object sender, AdEventParams ad) {
		if(showBannerRequested) {
			restoreBanner();
		}

		for(int i = 0; i < adDoneShowing.Count; i ++) {
			adDoneShowing[i](sender, ad);
		}
	}

	private void onRewardDone(object sender, RewardVidData ad) {
		for(int i = 0; i < rewardComplete.Count; i ++) {
			rewardComplete[i](sender, ad);
		}

		currSelectedRewardVid = null;
	}

	private void onNoAd(object sender, AdEventParams ad) {
		for(int i = 0; i < noAdAvailable.Count; i ++) {
			noAdAvailable[i](sender, ad);
		}
	}

	public bool isAdLoaded(TypeOfAd ad) {
		switch(ad) {
		case TypeOfAd.Banner:
			if(isBannerLoading || currSelectedBanner == null) {
				return false;
			}
			return true;
		case TypeOfAd.Iterstitial:
			if(isInterstitialLoading || currSelectedInterstitial == null) {
				return false;
			}
			return true;
		case TypeOfAd.RewardVideo:
			if(isRewardVideoLoading || currSelectedRewardVid == null) {
				return false;
			}
			return true;
		}
		return false;
	}
}

public class AdNetwork {
	public IAdNetwork adNetwork;	
	
	public int bannerW;
	public int interstitialW;
	public int rewardW;

	public int bannerFails;
	public int interstitialFails;
	public int rewardVideoFails;

	public AdNetwork(IAdNetwork adNetwork, int interstitialW, int bannerW, int rewardW) {
		this.adNetwork = adNetwork;
		this.bannerW = bannerW;
		this.interstitialW = interstitialW;
		this.rewardW = rewardW;

		bannerFails = 0;
		interstitialFails = 0;
		rewardVideoFails = 0;
	}
}
