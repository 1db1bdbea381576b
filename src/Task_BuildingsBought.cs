/*
 * Counts energy spent on BuildingManager upgrade purchases toward the task. The accumulation comes
 * from Task_UpgradesBought, and this class only replaces its text and listens to the building
 * source alone.
 */
using UnityEngine;

public class Task_BuildingsBought : Task_UpgradesBought {
	private static string progressStringFormatC = "{0} energy left";
	private static string descriptionStringFormatC = "Spend {0} energy on passive upgrades.";
	
	/// <summary>
	/// Does not call the base Setup; it sets its own texts and then subscribes through the
	/// overridden listener hook.
	/// </summary>
	public override void Setup (string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0) {
		SetUIStringFormats(descriptionStringFormatC, progressStringFormatC);
		SetCriterionChangedHandler(cce);
	}
	
	public override void UnsetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.UnsetCriterionChangedHandler (cce);
		BuildingManager.Instance.OnUpgradePurchased -= OnUpgradePurchased;
	}
	
	protected override void SetUpUpgradeListeners () {
		BuildingManager.Instance.OnUpgradePurchased += OnUpgradePurchased;
	}
}
