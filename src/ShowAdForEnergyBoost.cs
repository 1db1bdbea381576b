/*
 * Button handler for the energy-boost offer: it either closes the window or plays a rewarded ad,
 * depending on the state set by ChangeButtonState. A finished ad bumps the session and total ad
 * counts, reports both as analytics events and activates the double-energy enhancement. The x2
 * window controller is told after every ad result.
 */
using UnityEngine;
using SA.Analytics.Google;

public class ShowAdForEnergyBoost : MonoBehaviour 
{
	public DoubleEnergyController controller;
	public CloseWindowButtonTC closeButton;
	public x2windowController x2controller;
	bool showAd;
	
	public void ChangeButtonState (bool showAd)
	{
		this.showAd = showAd;
	}
	
	public void HandleClick ()
	{
		if (showAd)
		{
			ShowAd();
		}
		else
		{
			closeButton.Close();
		}
	}
	
	void ShowAd()
	{
		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
			Heyzap.HZIncentivizedAd.Show();
			// Fetches the next ad right after showing this one.
			Heyzap.HZIncentivizedAd.Fetch();
			Heyzap.HZIncentivizedAd.SetDisplayListener(AdCompleted);
		}
		else
		{
			// With no ad ready, a fetch is started and the no-internet popup opens instead.
			Heyzap.HZIncentivizedAd.Fetch();
			
			GameObject noInternetPopup = ScriptPool.GetInstance().assetLoader.LoadNoInternetPopup();
			noInternetPopup.GetComponent<NoInternetPopupController>().Open();
		}
		
		
	}
	
	void AdCompleted (string adState, string adTag)
	{
		// Other result states skip the reward but still reach x2controller.AdCompleted below.
		if (adState.Equals("incentivized_result_complete"))
		{
			PlayerData.Instance.SetSession2xAdCount(PlayerData.Instance.GetSession2xAdCount() + 1, false);
			PlayerData.Instance.SetTotal2xAdCount(PlayerData.Instance.GetTotal2xAdCount() + 1, true);
			
			SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.EVENT);
			SA.Analytics.Google.Manager.Client.SetEventCategory("watched_ad_session");
			SA.Analytics.Google.Manager.Client.SetEventAction("x2_reward_ad");
			// The label is the session count after the increment above.
			SA.Analytics.Google.Manager.Client.SetEventLabel(PlayerData.Instance.GetSession2xAdCount().ToString());
			SA.Analytics.Google.Manager.Client.Send();
			
			SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.EVENT);
			SA.Analytics.Google.Manager.Client.SetEventCategory("watched_ad_total");
			SA.Analytics.Google.Manager.Client.SetEventAction("x2_reward_ad");
			SA.Analytics.Google.Manager.Client.SetEventLabel(PlayerData.Instance.GetTotal2xAdCount().ToString());
			SA.Analytics.Google.Manager.Client.Send();
		
			controller.ActivateEnh();
		}
		x2controller.AdCompleted();
	}
}
