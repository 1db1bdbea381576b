/*
 * A partial ad controller part that holds banner state and ad events in static members, shared by
 * all instances. IsShowingBanner can only be set inside this class.
 */
using UnityEngine;

using SA.Analytics.Google;

public partial class GoogleAdMob : MonoBehaviour, IWpAdController
{
	private static bool isShowingBanner = false;
	private static bool preloadedAfterShowing = false;

	public bool useBanner;
	public bool useInterstitial;
	public static event System.Action LoadUIAd;
	public static event System.Action ShowUIAd;

	public static event System.Action ShowAMBanner;
	public static event System.Action HideAMBanner;
	
	public static bool IsShowingBanner {
		get {
			return isShowingBanner;
		}
		private set {
			isShowingBanner = value;
		}
	}
	
	#region IWpAdController implementation
	
	/// <summary>
	/// The getter returns the static flag, false at start. The setter discards its value, so
	/// outside assignment has no effect.
	/// </summary>
	public bool PreloadedAfterShowing {
		get {
			return preloadedAfterShowing;
		}
		set {
		}
	}
	#endregion
}
