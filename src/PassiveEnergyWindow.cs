/*
 * Runs the offline-energy popup. The accept button closes the window through the offline energy
 * controller. The watch-ad button plays a rewarded ad when one is available, and a finished ad
 * grants the reward and closes the window. When no ad is ready, a no-internet popup opens instead.
 */
using UnityEngine;

public class PassiveEnergyWindow : MonoBehaviour {
	public TweenPosition windowTweener;
	public UILabel amountLabel, timeYouWereAway, doubledEnergy;
	public UIButton acceptButton, watchAdButton;

	// Use this for initialization
	void Start () {
		// The handler is bound by method name, so renaming CloseWindow on the controller would
		// break the binding.
		EventDelegate listener1 = new EventDelegate (ScriptPool.GetInstance().offlineEnergyGenerationController, "CloseWindow");
		EventDelegate.Set (acceptButton.onClick, listener1);

		EventDelegate listener2 = new EventDelegate (this, "ShowInterstitial");
		EventDelegate.Set (watchAdButton.onClick, listener2);
	}

	public void ShowInterstitial() {
		if (Heyzap.HZIncentivizedAd.IsAvailable ()) {
			Heyzap.HZIncentivizedAd.Show();
			// Fetching right after showing preloads the next ad.
			Heyzap.HZIncentivizedAd.Fetch();
			Heyzap.HZIncentivizedAd.SetDisplayListener(CompletedAd);
		} else {
			// A fetch is still requested, so a later tap may find an ad ready.
			Heyzap.HZIncentivizedAd.Fetch();
			GameObject popup = ScriptPool.GetInstance().assetLoader.LoadNoInternetPopup();
			popup.GetComponent<NoInternetPopupController>().Open();
		}
	}
	
	void CompletedAd(string adState, string adTag) {
		// Other ad result states leave the window open and give no reward.
		if(adState.Equals("incentivized_result_complete")) {
			ScriptPool.GetInstance().offlineEnergyGenerationController.RewardPassiveEnergy(1f);
			ScriptPool.GetInstance().offlineEnergyGenerationController.CloseWindow();
		}
	}
}
