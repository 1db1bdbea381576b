/*
 * Switches mutually exclusive pairs of lottery UI objects, turning one on and its partner off.
 * Showing the initial UI also opens the x-ray panel and tells the window to allow x-ray
 * purchasing. Showing the final UI also opens the finished panel.
 */
using UnityEngine;

public class LotteryAppearanceController : MonoBehaviour
{
    public LotteryWindow windowController;

    public GameObject lotteryFinishedPanelSet;
    public GameObject pickXRayPanelSet;

    public GameObject lotteryInitialUI;
    public GameObject lotteryFinalUI;

    public GameObject winnerLabel;
    public GameObject loserLabel;

    public string xrayInappId = "com.ZendeRo.HamsterUniverse.X_ray_sight_5";

    public void ActivateLotteryFinishedPanelSet()
    {
        ChoosePairObjects(lotteryFinishedPanelSet, pickXRayPanelSet);
    }

    public void ActivatePickXRayPanelSet()
    {
        InAppProduct xrayProduct = ScriptPool.GetInstance().IAPManager.GetProductById(xrayInappId);
       
        windowController.AllowXRayPurchasing();
        ChoosePairObjects(pickXRayPanelSet, lotteryFinishedPanelSet);
    }

    public void ActivateInitialUI()
    {
        ChoosePairObjects(lotteryInitialUI, lotteryFinalUI);
        ActivatePickXRayPanelSet();
    }

    public void ActivateFinalUI()
    {
        ChoosePairObjects(lotteryFinalUI, lotteryInitialUI);
        ActivateLotteryFinishedPanelSet();
    }

    public void ActivateWinnerLabel()
    {
        ChoosePairObjects(winnerLabel, loserLabel);
    }

    public void ActivateLoserLabel()
    {
        ChoosePairObjects(loserLabel, winnerLabel);
    }

    /// <summary>
    /// Activation runs before deactivation, so passing the same object as both arguments leaves it
    /// inactive.
    /// </summary>
    private void ChoosePairObjects(GameObject activatedGO, GameObject deactivatedGO)
    {
        activatedGO.SetActive(true);
        deactivatedGO.SetActive(false);
    }


}
