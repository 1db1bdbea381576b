/*
 * Advances the task each time a prize is claimed in the lottery window reached through ScriptPool.
 * It supplies plural and singular texts to the base criterion class.
 */
using UnityEngine;

public class Task_OpenLotteryBoxes : TaskCriterionGeneric {
	private static string progressStringFormatC = "{0} boxes left";
	private static string descriptionStringFormatC = "Open {0} lottery boxes.";
	
	private static string progressStringFormatC_singular = "{0} box left";
	private static string descriptionStringFormatC_singular = "Open {0} lottery box.";

	public override void Setup (string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0) {
		SetUIStringFormats(descriptionStringFormatC, progressStringFormatC, descriptionStringFormatC_singular, progressStringFormatC_singular);
		SetCriterionChangedHandler(cce);
	}
	
	/// <summary>
	/// The prize size is ignored; only the claim itself counts.
	/// </summary>
	private void OnLotteryPrizeClaimed (float pSize) { 
		criterionChangedHandler();
	}
	
	public override void UnsetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.UnsetCriterionChangedHandler (cce);
		ScriptPool.GetInstance().lotteryWindowAccess.OnPrizeClaimed -= OnLotteryPrizeClaimed;
	}
	
	public override void SetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.SetCriterionChangedHandler (cce);
		ScriptPool.GetInstance().lotteryWindowAccess.OnPrizeClaimed += OnLotteryPrizeClaimed;
	}
}
