/*
 * Sets up services at launch. Awake starts the Heyzap ads SDK and connects the game service
 * manager. Start resets the four per-session ad counters, increments the session number,
 * prefetches incentivized and interstitial ads, and sends a Google Analytics "game_run"/"launched"
 * event.
 */
using UnityEngine;

public class Initialize : MonoBehaviour
{
    void Awake()
    {
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
    }
    
	void Start()
	{
        PlayerData.Instance.SetSession2xAdCount(0, false);
        PlayerData.Instance.SetSessionCyberelAdCount(0, false);
        PlayerData.Instance.SetSessionLotteryAdCount(0, false);
        PlayerData.Instance.SetSessionUpgradeAdCount(0, true);

        // The increment runs before the analytics label reads the session number, so the event
        // carries this launch's number.
        PlayerData.Instance.IncrementSessionNr();
        
        Heyzap.HZIncentivizedAd.Fetch();
        Heyzap.HZInterstitialAd.Fetch();
        
        SA.Analytics.Google.Manager.Client.CreateHit( SA.Analytics.Google.HitType.EVENT );
        SA.Analytics.Google.Manager.Client.SetEventCategory( "game_run" );
        SA.Analytics.Google.Manager.Client.SetEventAction( "launched" );
        SA.Analytics.Google.Manager.Client.SetEventLabel( PlayerData.Instance.GetSessionNr().ToString() );
        
        SA.Analytics.Google.Manager.Client.Send();
    }
}
