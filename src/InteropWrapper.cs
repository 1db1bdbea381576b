/*
 * A partial ad controller part whose shared preload flag starts true, plus per-instance banner and
 * interstitial switches.
 */
using UnityEngine;

public partial class InteropWrapper : MonoBehaviour, IWpAdController
{
	private static bool preloadedAfterShowing = true;

	public bool useBanner;
	public bool useInterstitial;
}
