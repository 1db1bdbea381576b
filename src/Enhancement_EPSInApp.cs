using UnityEngine;

/// <summary>
/// Enhancement_EPS in-app.
/// This enhancement multiplies the player's current eggs/second through the in-app multiplier.
/// </summary>
public class Enhancement_EPSInApp : Enhancement_EPSPercent {
	public Enhancement_EPSInApp(EnhancementData ed) : base (ed) {
		
	}
	
	protected override void DoEffectApplication()
	{
		// Skips the parent's additive EPS change and scales the in-app multiplier instead.
		this.DoBaseApplication();
		Singleton<EnergyManager>.Instance.IncreaseInAppEPSMultiplier(this.bonus);
	}
	
	protected override void DoEffectRemoval()
	{
		this.DoBaseRemoval();
		// Undone by multiplying by the reciprocal; for example, 4 then 0.25. bonus must be
		// nonzero.
		Singleton<EnergyManager>.Instance.IncreaseInAppEPSMultiplier(1.0f / this.bonus);
	}
}
