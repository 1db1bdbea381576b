/*
 * Raises the energy-per-click multiplier by bonus while applied and lowers it by the same amount
 * on removal. It also exposes the base-only apply and remove steps so that a subclass can replace
 * the multiplier change with its own.
 */
using UnityEngine;

/// <summary>
/// EPC percent.
/// This enhancement will be on a multiplier of the player's current eggs/click.
/// </summary>
public class Enhancement_EPCPercent : EnhancementBase {
	
	public Enhancement_EPCPercent(EnhancementData ed) {
		this.name = ed.name;
		this.enhancementType = Type.PercentageEnergyPerClickBonus;
		this.duration = ed.duration;
		this.bonus = ed.bonus;
		this.incrType = ed.incrementType;
		this.incrementAmount = ed.incrementValue;
		this.effectLabel = ed.effectLabel;
		this.timerRunsOffline = ed.timerRunsOffline;
	}
	
	protected override void DoEffectApplication()
	{
		base.DoEffectApplication();
		Singleton<EnergyManager>.Instance.AddToEPCMultiplier(this.bonus);
	}

	/// <summary>
	/// Runs only EnhancementBase's application and skips the click multiplier; Enhancement_EPCInApp
	/// uses this to apply its in-app multiplier instead.
	/// </summary>
	protected void DoBaseApplication()
	{
		base.DoEffectApplication();
	}
	
	protected override void DoEffectRemoval()
	{
		base.DoEffectRemoval();
		// Removal undoes application only if bonus holds the same value it had when applied.
		Singleton<EnergyManager>.Instance.AddToEPCMultiplier(-this.bonus);
	}

	protected void DoBaseRemoval()
	{
		base.DoEffectRemoval();
	}

	protected override GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
		// bonus is a fraction shown as a whole percent, e.g. 0.5 is shown as "+50%".
		labelController.SetText("+" + (bonus * 100).ToString("F0") + "%");

		return effectLabel;
	}
}
