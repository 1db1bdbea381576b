// Stand-in for the Heyzap ads SDK: a rewarded video (or interstitial) is available the frame after
// it is fetched; showing one uses it up and tells the display listener "show",
// "incentivized_result_complete" and "hide" as the SDK would. Nothing is drawn.
using UnityEngine;

namespace Heyzap {

public static class HeyzapAds {
	public static void Start(string publisherId, int options) { Debug.Log("Heyzap started for " + publisherId); }
}

public static class HZIncentivizedAd {
	public delegate void AdDisplayListener(string adState, string adTag);

	static bool available;
	static AdDisplayListener listener;

	public static void Fetch() { Engine.Later(() => available = true); }
	public static bool IsAvailable() { return available; }
	public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

	public static void Show() {
		if (!available) { return; }
		available = false;
		Engine.Later(() => {
			foreach (string state in new[] { "show", "incentivized_result_complete", "hide" }) { listener?.Invoke(state, ""); }
		});
	}
}

public static class HZInterstitialAd {
	public static void Fetch() { }
}

}
