/*
 * Displays the current energy level on the attached UILabel, formatted by CustomFormatter, after
 * registering as an energy observer.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class EnergyLabelController : ELLabelController {

	public override void Subscribe() {
		Singleton<EnergyManager>.Instance.AcceptEnergyObserver(this);
	}

	protected override void SetEnergyLabel(float energyLevel) {
		energyLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits(energyLevel, 2);
	}
}
