// Stand-in for the Vungle SDK: once initialised, an ad is available; playing it uses it up, raises
// onAdViewedEvent and onAdEndedEvent, and the next ad is available a frame later. Nothing is drawn.
using System;
using UnityEngine;

public static class Vungle {
	static bool available;

	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static void init(string androidAppId, string iosAppId) { Engine.Later(() => available = true); }
	public static bool isAdvertAvailable() { return available; }

	public static void playAd(bool incentivized, string user) {
		if (!available) { return; }
		available = false;
		Engine.Later(() => {
			onAdViewedEvent?.Invoke(30.0, 30.0);
			onAdEndedEvent?.Invoke();
			Engine.Later(() => available = true);
		});
	}
}
