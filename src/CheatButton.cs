/*
 * Applies an energy cheat to EnergyManager when HandleClick runs, with the cheat type chosen in
 * the inspector; each type pairs flatAmount with percentAmount.
 */
using UnityEngine;

public class CheatButton : MonoBehaviour {
	public CheatButtonType CheatType;
	public enum CheatButtonType
	{
		FlatEnergy,
		PassiveEnergyPerSecond,
		EnergyPerClick,
	}
	
	public float flatAmount;
	public float percentAmount = 1f;
	
	public CheatButton () {}
	
	public void HandleClick()
	{
		switch (CheatType) {
			case CheatButtonType.FlatEnergy:
				Singleton<EnergyManager>.Instance.AddEnergy(flatAmount);
				// The percentage is taken of the total after the flat amount is added: with 100
				// energy, flatAmount 50 and percentAmount 10, energy becomes 150 and then 165.
				Singleton<EnergyManager>.Instance.AddEnergy(Singleton<EnergyManager>.Instance.CurrentEnergy * (percentAmount / 100));
				break;
			case CheatButtonType.PassiveEnergyPerSecond:
				Singleton<EnergyManager>.Instance.AddPeriodicEnergyBonus_Passive(flatAmount);
				Singleton<EnergyManager>.Instance.AddToEPSMultiplier(percentAmount);
				break;
			case CheatButtonType.EnergyPerClick:
				Singleton<EnergyManager>.Instance.AddEnergyPerClickEnhancementBonus(flatAmount);
				Singleton<EnergyManager>.Instance.AddToEPCMultiplier(percentAmount);
				break;
			default:
				break;
		}
	}
}
