/*
 * Counts energy spent on ItemManager purchases toward the task. It reuses the accumulation in
 * Task_UpgradesBought and changes only the texts and the listened source.
 */
using UnityEngine;

public class Task_ItemsBought : Task_UpgradesBought {
	private static string progressStringFormatC = "{0} energy left";
	private static string descriptionStringFormatC = "Spend {0} energy on clothes.";
	
	public override void Setup (string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0)
	{
		SetUIStringFormats(descriptionStringFormatC, progressStringFormatC);
		SetCriterionChangedHandler(cce);
	}
	
	/// <summary>
	/// Calls the base unset and then removes its handler from ItemManager again.
	/// </summary>
	public override void UnsetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.UnsetCriterionChangedHandler (cce);
		ItemManager.Instance.OnUpgradePurchased -= OnUpgradePurchased;
	}
	
	protected override void SetUpUpgradeListeners () {
		ItemManager.Instance.OnUpgradePurchased += OnUpgradePurchased;
	}
}
