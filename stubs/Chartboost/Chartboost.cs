// Stand-in for the Chartboost SDK: an interstitial or rewarded video is cached the frame after it is
// asked for; showing a cached one tells the listeners it was displayed, (for a video) completed
// with its reward, and dismissed and closed, and it must be cached again. Showing one that is not
// cached when asked fails to load. Nothing is drawn: a shown interstitial prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {

public class CBLocation {
	public static readonly CBLocation Default = new CBLocation("Default");
	readonly string name;
	CBLocation(string name) { this.name = name; }
	public override string ToString() { return name; }
}

public enum CBImpressionError { Internal, NoAdFound }

public static class Chartboost {
	const int VideoReward = 10;
	static readonly HashSet<string> cached = new HashSet<string>();

	/// <summary>The SDK's answer when it has no ad: a test may give it, as the SDK does on no fill.</summary>
	public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
	public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps, didFailToLoadRewardedVideo;
	public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
	public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo;
	public static event Action<CBLocation, int> didCompleteRewardedVideo;

	public static void cacheInterstitial(CBLocation location) {
		Engine.Later(() => { cached.Add("inter" + location); didCacheInterstitial?.Invoke(location); });
	}

	public static void cacheRewardedVideo(CBLocation location) {
		Engine.Later(() => { cached.Add("video" + location); didCacheRewardedVideo?.Invoke(location); });
	}

	public static void showInterstitial(CBLocation location) {
		bool wasCached = cached.Remove("inter" + location);
		Engine.Later(() => {
			if (!wasCached) { didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound); return; }
			Debug.Log("Chartboost: interstitial shown and closed");
			didDisplayInterstitial?.Invoke(location);
			didDismissInterstitial?.Invoke(location);
			didCloseInterstitial?.Invoke(location);
		});
	}

	public static void showRewardedVideo(CBLocation location) {
		bool wasCached = cached.Remove("video" + location);
		Engine.Later(() => {
			if (!wasCached) { didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound); return; }
			didDisplayRewardedVideo?.Invoke(location);
			didCompleteRewardedVideo?.Invoke(location, VideoReward);
			didDismissRewardedVideo?.Invoke(location);
			didCloseRewardedVideo?.Invoke(location);
		});
	}
}

}
