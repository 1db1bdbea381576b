/*
 * A partial ad controller part that adds an interstitial flag, on by default.
 */
using UnityEngine;

using GameTroopers.Store;

public partial class GTAdController : MonoBehaviour, IWpAdController {
	
	
	public bool useInterstitial = true;
}
