// The ad mediation and its test screen (issues 12, 24): the host's ad test scene, an AdController
// with the six network controllers beneath it, driven through TestScript's handlers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : Play {
	TestScript screen;
	/// <summary>
	/// What the AdController's subscribers heard, in order, as short strings such as "done
	/// Iterstitial admob" or "none RewardVideo".
	/// </summary>
	readonly List<string> told = new List<string>();

	/// <summary>The ad test scene; the weights, when given, stand for the ad server's answer, read once its request has failed.</summary>
	void StartWithAds(string weights = null) {
		Start(() => {
			Scene.BuildAdTest();
			if (weights != null) { AdController.instance.defaultResponse = weights; }
		});
		screen = Object.FindObjectOfType<TestScript>();
		Wait(1f);
		// The done handler names the network when the sender is an IAdNetwork and writes "skipped"
		// for any other sender.
		AdController.instance.subscribeToAdDoneEvent((s, e) => told.Add("done " + e.adEvent + " " + (s is IAdNetwork n ? n.getName() : "skipped")));
		AdController.instance.subscribeToRewardDoneEvent((s, e) => told.Add("reward " + ((IAdNetwork)s).getName()));
		AdController.instance.subscribeToNoAdAvailableEvent((s, e) => told.Add("none " + e.adEvent));
	}

	[Fact]
	public void AnInterstitialIsPickedByWeightLoadedShownAndReported() {
		StartWithAds();
		// The ad server cannot be reached, so the default weights apply: every fifth call after ten minutes shows.
		Assert.Contains("404", output.ToString());
		Wait(600f);
		Tap("LoadInterstitialMAC");
		Wait(1f);
		Assert.True(AdController.instance.isAdLoaded(AdController.TypeOfAd.Iterstitial));
		for (int i = 0; i < 5; i++) { Tap("StartInterstitialMAC"); Wait(1f); }
		// The four calls that show nothing still raise the done event, with a sender that is not a
		// network.
		Assert.Equal(4, told.Count(t => t == "done Iterstitial skipped"));
		Assert.Single(told, t => t.StartsWith("done Iterstitial ") && t != "done Iterstitial skipped");
	}

	[Fact]
	public void ABannerShowsAndHidesAndARewardVideoReachesItsSubscribers() {
		StartWithAds();
		AdController.instance.loadBanner();
		AdController.instance.showBanner();
		Wait(6f);
		// With the default weights one of the four banner networks shows it.
		Assert.True(BannerOnScreen());
		AdController.instance.hideBanner();
		Assert.False(BannerOnScreen());
		// Hiding the banner also leaves it no longer counted as loaded.
		Assert.False(AdController.instance.isAdLoaded(AdController.TypeOfAd.Banner));

		AdController.instance.loadRewardVid();
		Wait(1f);
		AdController.instance.showRewardVid();
		Wait(2f);
		Assert.Contains(told, t => t.StartsWith("reward "));
	}

	static bool BannerOnScreen() {
		// A banner counts as shown when any of the four banner networks' recorded state says it is
		// on screen.
		return AdMobController.registerdBanners.Values.Any(b => b.IsOnScreen) || RevMobController.registerdBanners.Values.Any(b => b.shown)
			|| AppLovin.bannerShown || InMobiAndroid.bannerShown;
	}

	[Fact]
	public void ANetworkThatKeepsFailingToLoadIsDropped() {
		StartWithAds("{\"show\":1,\"rate\":1,\"minimum_rate\":0,\"networks\":[{\"name\":\"chartboost\",\"interstitial\":5,\"banner\":0,\"reward_video\":0}]}");
		// Each of three rounds loads, sees no "none" yet, and then has Chartboost report no ad
		// found; after the third failure the fourth load finds no network and reports none.
		for (int fails = 1; fails <= 3; fails++) {
			screen.LoadInterstitialMAC();
			Assert.DoesNotContain("none Iterstitial", told);
			ChartboostSDK.Chartboost.didFailToLoadInterstitial(ChartboostSDK.CBLocation.Default, ChartboostSDK.CBImpressionError.NoAdFound);
			Wait(0.1f);
			told.Clear();
		}
		screen.LoadInterstitialMAC();
		Assert.Equal(new[] { "none Iterstitial" }, told);
	}

	[Fact]
	public void WithNoNetworkTheNoAdSubscribersAreTold() {
		// The one network named matches none of the controllers, so both loads report none at
		// once, in call order, with no frame run.
		StartWithAds("{\"show\":1,\"rate\":1,\"minimum_rate\":0,\"networks\":[{\"name\":\"absent\",\"interstitial\":5,\"banner\":5,\"reward_video\":5}]}");
		AdController.instance.loadRewardVid();
		AdController.instance.loadInterstitial();
		Assert.Equal(new[] { "none RewardVideo", "none Iterstitial" }, told);
	}

	[Fact]
	public void AnAdAskedForBeforeItHasLoadedShowsOnceLoadedAndTheNextLoadStands() {
		StartWithAds("{\"show\":1,\"rate\":1,\"minimum_rate\":0,\"networks\":[{\"name\":\"chartboost\",\"interstitial\":5,\"banner\":0,\"reward_video\":5}]}");
		// Both ads are asked for before any load; the reward and the first interstitial must still
		// show once they have loaded.
		AdController.instance.showRewardVid();
		AdController.instance.showInterstitial();
		Wait(1f);
		AdController.instance.showForcedInterstitial();
		Wait(1f);
		Assert.Contains("reward chartboost", told);
		// Two interstitial shows in the output: the one asked for early and the forced one.
		Assert.Equal(2, output.ToString().Split("Chartboost: interstitial shown").Length - 1);
		AdController.instance.loadRewardVid();
		Wait(1f);
		Assert.DoesNotContain("none RewardVideo", told);
		Assert.True(AdController.instance.isAdLoaded(AdController.TypeOfAd.RewardVideo));
	}

	[Fact]
	public void AnAdAskedForBeforeTheAdServerAnswersIsReportedMissing() {
		bool none = false;
		Start(() => {
			Scene.BuildAdTest();
			// The load runs inside the setup, before the ad server has answered, so the no-ad
			// event has already fired when Start returns.
			AdController.instance.subscribeToNoAdAvailableEvent((s, e) => none = true);
			AdController.instance.loadInterstitial();
		});
		Assert.True(none);
	}

	[Fact]
	public void AdMobShowsASecondInterstitialWithoutAnotherCacheCall() {
		StartWithAds();
		AdMobController.instance.cacheInterstitial();
		Wait(0.1f);
		AdMobController.instance.showInterstitial();
		Wait(0.1f);
		AdMobController.instance.showInterstitial();
		Wait(0.1f);
		// One cacheInterstitial is enough for two shows, and each reports done under admob.
		Assert.Equal(2, told.Count(t => t == "done Iterstitial admob"));
	}

	[Fact]
	public void UltimateMobilesInterstitialLoadsAndShows() {
		StartWithAds();
		bool closed = false;
		Tap("LoadInterstitial");
		// The close handler is set after the load tap but before any frame runs, so the show's
		// close reaches it.
		GoogleMobileAd.OnInterstitialClosed = () => closed = true;
		Wait(0.1f);
		Tap("StartInterstitial");
		Wait(0.2f);
		Assert.True(closed);
	}
}
