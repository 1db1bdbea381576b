using System;

using UnityEngine;

/// <summary>
/// This class will control and affect all forms of energy PRODUCTION
/// Probably not click, or total eggs, but total eggs/second and eggs/click.
/// Not going to mess with currency.
/// </summary>
///
public class Enhancement_AllEnergyPercent : EnhancementBase {
	/// <summary>
	/// Same field copy as the other types; only the type tag and the effect targets differ.
	/// </summary>
	public Enhancement_AllEnergyPercent(EnhancementData ed){
		this.name = ed.name;
		this.enhancementType = Type.AllEnergyBonus;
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
		// The same bonus goes into the EPS and EPC multipliers. Removal subtracts exactly this
		// value from both.
		Singleton<EnergyManager>.Instance.AddToEPSMultiplier(bonus);
		Singleton<EnergyManager>.Instance.AddToEPCMultiplier(bonus);
	}

	protected override void DoEffectRemoval()
	{
		base.DoEffectRemoval();
		Singleton<EnergyManager>.Instance.AddToEPSMultiplier(-bonus);
		Singleton<EnergyManager>.Instance.AddToEPCMultiplier(-bonus);
	}

	protected override GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
		// A fraction is shown as a percent; for example, 0.25 becomes "+25%".
		labelController.SetText("+" + (bonus * 100).ToString("F0") + "%");

		return effectLabel;
	}
}
