/*
 * Adds a flat amount to the eggs-per-click bonus while applied and takes the same amount away on
 * removal. Its label shows that amount through the shared number formatter.
 */
using UnityEngine;

/// <summary>
/// Enhancement_EPC value.
/// This enhancement governs putting extra eggs into the number of eggs per click.
/// </summary>
public class Enhancement_EPCValue : EnhancementBase {
	
	public Enhancement_EPCValue(EnhancementData ed) {
		this.name = ed.name;
		this.enhancementType = Type.EnergyPerClickBonus;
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
		// Additive, so several active value enhancements stack as a plain sum.
		Singleton<EnergyManager>.Instance.AddEnergyPerClickEnhancementBonus(this.bonus);
	}
	
	protected override void DoEffectRemoval()
	{
		base.DoEffectRemoval();
		// Removal passes the negated bonus, which undoes the application only if bonus has not
		// changed in between.
		Singleton<EnergyManager>.Instance.AddEnergyPerClickEnhancementBonus(-this.bonus);
	}

	protected override GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
		// The raw bonus is formatted as a count, not as a percentage.
		labelController.SetText("+" + CustomFormatter.getFormattedFloat(bonus));

		return effectLabel;
	}
}
