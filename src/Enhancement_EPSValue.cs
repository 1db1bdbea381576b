/*
 * Adds a flat amount to the periodic per-second energy bonus while applied and removes the same
 * amount on removal. Its label shows the raw amount through the shared number formatter.
 */
using UnityEngine;

/// <summary>
/// Enhancement_EPS value.
/// This enhantment governs putting extra eggs into the number of eggs per second.
/// </summary>
public class Enhancement_EPSValue : EnhancementBase {
	
	public Enhancement_EPSValue(EnhancementData ed) {
		this.name = ed.name;
		this.enhancementType = Type.EnergyPerSecondBonus;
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
		// The amount goes into the enhancement-specific periodic bonus, kept apart from the
		// multipliers.
		Singleton<EnergyManager>.Instance.AddPeriodicEnergyBonus_Enhancements(bonus);
	}
	
	protected override void DoEffectRemoval()
	{
		base.DoEffectRemoval();
		// Negating bonus reverses exactly what application added, as long as bonus is unchanged.
		Singleton<EnergyManager>.Instance.AddPeriodicEnergyBonus_Enhancements(-bonus);
	}

	protected override GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
		// Shows the bonus as a formatted count, not as a percentage.
		labelController.SetText("+" + CustomFormatter.getFormattedFloat(bonus));

		return effectLabel;
	}
}
