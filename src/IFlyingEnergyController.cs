/*
 * Flying energy controller with optional container, toggling, and instant shutoff.
 */
using UnityEngine;

public interface IFlyingEnergyController {
	void Initialize(GameObject container = null);
	void ToggleFlying(bool state);
	void TurnOffInstant();

}
