/*
 * Adds the price of each purchased upgrade to the task's progress. It listens to both ItemManager
 * and BuildingManager, and subclasses narrow that to one source through SetUpUpgradeListeners.
 */
using UnityEngine;

public class Task_UpgradesBought : TaskCriterionGeneric
{
	private static string progressStringFormatC = "{0} energy left";
	private static string descriptionStringFormatC = "Spend {0} energy on upgrades.";
	
	private float lastPurchasePrice;
	
	public override void Setup (string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0) {
		SetUIStringFormats(descriptionStringFormatC, progressStringFormatC);
		SetCriterionChangedHandler(cce);
	}
	
	/// <summary>
	/// Adds the most recent price. With progress 300 and a purchase costing 120, this returns 420,
	/// which the Task setter then clamps to criterion.
	/// </summary>
	public override float UpdateProgress (float CurrentProgress) {
		return CurrentProgress + lastPurchasePrice;
	}
	
	/// <summary>
	/// The price must be stored before the handler fires, because the handler leads the task to
	/// call UpdateProgress, which reads it.
	/// </summary>
	protected void OnUpgradePurchased (Upgrade u, float price) {
		lastPurchasePrice = price;
		criterionChangedHandler();
	}
	
	public override void UnsetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.UnsetCriterionChangedHandler (cce);
		ItemManager.Instance.OnUpgradePurchased -= OnUpgradePurchased;
		BuildingManager.Instance.OnUpgradePurchased -= OnUpgradePurchased;
	}
	
	/// <summary>
	/// Subclasses choose their sources by overriding SetUpUpgradeListeners rather than this method.
	/// </summary>
	public override void SetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.SetCriterionChangedHandler (cce);
		SetUpUpgradeListeners();
	}
	
	protected virtual void SetUpUpgradeListeners () {
		ItemManager.Instance.OnUpgradePurchased += OnUpgradePurchased;
		BuildingManager.Instance.OnUpgradePurchased += OnUpgradePurchased;
	}
}
