/// <summary>
/// Kinds of effect an in-app product purchase can apply.
/// </summary>
public enum InAppProductEffectType {
	EnhancementDriven,
	EnergyBoost,
	FreeLotteries,
	CurrentEnergyBoost,
	CurrentEPSBoost,
	NoAds
}
