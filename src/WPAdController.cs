/*
 * A singleton that keeps the ad networks: interstitial entries with their preload flags, and
 * banner controllers.
 */
using UnityEngine;
using System.Collections.Generic;

public class WPAdController : Singleton<WPAdController> {

	public const float AllowInterstitialsUpToFill = 0.9f;

	private bool allowAds = true;
	
	/// <summary>
	/// Pairs an interstitial controller with its current preload flag and the flag that flag
	/// returns to after showing.
	/// </summary>
	private class WpInterstitialData {

		public bool preloaded;
		public bool preloadedDefaultsAfterShowing;
		
		public IWpAdController controller;

		public WpInterstitialData(IWpAdController cont, bool prld, bool prld_def) {
			preloaded = prld;
			preloadedDefaultsAfterShowing = prld_def;
			controller = cont;
		}
	}
	
	private List<WpInterstitialData> interstitialNetworkList;
	private List<IWpAdController> bannerNetworkList;
	
	/// <summary>
	/// Both indices start at -1, outside any list index.
	/// </summary>
	private int bannerNum = -1;
	private int interstitialNum = -1;
}
