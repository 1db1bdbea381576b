using System;

using UnityEngine;

/// <summary>
/// This class will control and affect all forms of energy PRODUCTION
/// Probably not click, or total eggs, but total eggs/second and eggs/click.
/// Not going to mess with currency.
/// </summary>
///
public class Enhancement_AllEnergyMult : EnhancementBase {
	
	public Enhancement_AllEnergyMult(EnhancementData ed) {
		this.name = ed.name;
		this.enhancementType = Type.AllEnergyMultiplier;
		this.duration = ed.duration;
		this.bonus = ed.bonus;
		this.incrType = ed.incrementType;
		this.incrementAmount = ed.incrementValue;
		this.effectLabel = ed.effectLabel;
		this.timerRunsOffline = ed.timerRunsOffline;
	}

	/// <summary>
	/// Adds bonus to both overall multipliers. Removal subtracts the same value, so bonus must not
	/// change while applied or the totals drift.
	/// </summary>
	protected override void DoEffectApplication() {
		base.DoEffectApplication();
		Singleton<EnergyManager>.Instance.AddToOverallEPSMultiplier(bonus);
		Singleton<EnergyManager>.Instance.AddToOverallEPCMultiplier(bonus);
	}

	protected override void DoEffectRemoval() {
		base.DoEffectRemoval();
		Singleton<EnergyManager>.Instance.AddToOverallEPSMultiplier(-bonus);
		Singleton<EnergyManager>.Instance.AddToOverallEPCMultiplier(-bonus);
	}

	protected override GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
		// The bonus is shown as a whole-number multiplier; for example, 2 becomes "+2 x".
		labelController.SetText("+" + bonus.ToString("F0") + " x");

		return effectLabel;
	}
}
