/*
 * Offers an incentivized ad for a wheel reward. When an ad is available it is shown, the next one
 * is fetched and a display listener is attached. Otherwise one is fetched and a no-internet popup
 * opens. The listener counts and reports a completed view, awards the reward and closes the
 * window.
 */
using UnityEngine;
using Heyzap;

using SA.Analytics.Google;

public class CyberelShowAdButton : MonoBehaviour {
	
	public TemporaryCyberelBoosterController controller;
	
	public void ShowAd() {

		if (HZIncentivizedAd.IsAvailable())
		{    
			HZIncentivizedAd.Show();

			HZIncentivizedAd.Fetch();

			// The listener is attached after Show. It handles every display state reported for
			// this ad.
			HZIncentivizedAd.SetDisplayListener (CompletedInterstitial);
		}
		else
		{
			// Fetching here lets a later press find an ad ready.
			HZIncentivizedAd.Fetch();

			GameObject noInet = ScriptPool.GetInstance().assetLoader.LoadNoInternetPopup();
			noInet.GetComponent<NoInternetPopupController>().Open();
		}
		
	}
	
	
	/// <summary>
	/// The window is closed for every state this listener receives, and the reward only for the
	/// completed state.
	/// </summary>
	private void CompletedInterstitial(string adState, string adTag) {

			if(adState.Equals("incentivized_result_complete")) {
				// The session count is set with false and the total with true as the second
				// argument. Each count is raised by one.
				Singleton<PlayerData>.Instance.SetSessionCyberelAdCount(Singleton<PlayerData>.Instance.GetSessionCyberelAdCount()+ 1, false);
				Singleton<PlayerData>.Instance.SetTotalCyberelAdCount(Singleton<PlayerData>.Instance.GetTotalCyberelAdCount()+ 1, true);

				// Two analytics events follow, one per counter. Each carries the current count as
				// its label.
				Manager.Client.CreateHit(HitType.EVENT);
				Manager.Client.SetEventCategory("watched_ad_session");
				Manager.Client.SetEventAction("wheel_upgrade_ad");
				Manager.Client.SetEventLabel(Singleton<PlayerData>.Instance.GetSessionCyberelAdCount().ToString());
				Manager.Client.Send();

				Manager.Client.CreateHit(HitType.EVENT);
				Manager.Client.SetEventCategory("watched_ad_total");
				Manager.Client.SetEventAction("wheel_upgrade_ad");
				Manager.Client.SetEventLabel(Singleton<PlayerData>.Instance.GetTotalCyberelAdCount().ToString());
				Manager.Client.Send();

				
				controller.AwardCyberel();
			}

			controller.CloseWindow();
	}
}
