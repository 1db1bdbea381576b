/*
 * Button handlers for trying interstitials two ways: through UM_AdManager, which is initialized on
 * demand, and through the load and show calls of AdController.instance. Each handler logs first.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

    void Start()
    {
    }
    void Update () {
	
	}
    public void StartInterstitial()
    {
        Debug.Log("Start interstitial...");
        SA_Singleton<UM_AdManager>.instance.StartInterstitialAd();
    }
    public void StartInterstitialMAC()
    {
        Debug.Log("Start interstitial with mobadclus...");
        AdController.instance.showInterstitial();
    }
    public void LoadInterstitial()
    {
        Debug.Log("Loading interstitial...");
        // For the UM_AdManager path, loading means initializing the manager if it has not been
        // initialized yet.
        if (!SA_Singleton<UM_AdManager>.instance.IsInited)
        {
            SA_Singleton<UM_AdManager>.instance.Init();
        }
    }
    public void LoadInterstitialMAC()
    {
        Debug.Log("Loading interstitial  with mobadclus...");
        AdController.instance.loadInterstitial();
    }
}
