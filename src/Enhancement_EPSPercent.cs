/*
 * Raises the energy-per-second multiplier by bonus while applied and lowers it by the same amount
 * on removal. Like its per-click counterpart, it exposes base-only apply and remove steps so that
 * a subclass can change a different multiplier.
 */
using UnityEngine;
using System;





/// <summary>
/// Enhancement_EPS percent.
/// This enhancement will be on a multiplier of the player's current eggs/second.
/// </summary>
public class Enhancement_EPSPercent : EnhancementBase {
	
	public Enhancement_EPSPercent(EnhancementData ed) {
		this.name = ed.name;
		this.enhancementType = Type.PercentageEnergyPerSecondBonus;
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
		Singleton<EnergyManager>.Instance.AddToEPSMultiplier(this.bonus);
	}

	/// <summary>
	/// Runs only EnhancementBase's application; Enhancement_EPSInApp calls this and then changes
	/// the in-app multiplier instead of this one.
	/// </summary>
	protected void DoBaseApplication()
	{
		base.DoEffectApplication();
	}
	
	protected override void DoEffectRemoval()
	{
		base.DoEffectRemoval();
		// Subtracting the same bonus keeps the multiplier balanced across apply and remove pairs.
		Singleton<EnergyManager>.Instance.AddToEPSMultiplier(-this.bonus);
	}
	
	protected void DoBaseRemoval()
	{
		base.DoEffectRemoval();
	}

	protected override GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
		// bonus is a fraction shown as a whole percent, e.g. 1.5 is shown as "+150%".
		labelController.SetText("+" + (bonus * 100).ToString("F0") + "%");

		return effectLabel;
	}
}
