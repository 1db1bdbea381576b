using UnityEngine;


/// <summary>
/// Enhancement_EPC in-app.
/// This enhancement multiplies the number of eggs per click through the in-app multiplier.
/// </summary>
public class Enhancement_EPCInApp : Enhancement_EPCPercent {

	public Enhancement_EPCInApp(EnhancementData ed) : base (ed) {
		
	}
	
	protected override void DoEffectApplication()
	{
		// Skips the parent's additive EPC change and scales the in-app multiplier instead.
		this.DoBaseApplication();
		Singleton<EnergyManager>.Instance.IncreaseInAppEPCMultiplier(this.bonus);
	}
	
	protected override void DoEffectRemoval()
	{
		this.DoBaseRemoval();
		// Undone by multiplying by the reciprocal; for example, 2 then 0.5. bonus must be nonzero.
		Singleton<EnergyManager>.Instance.IncreaseInAppEPCMultiplier(1.0f / this.bonus);
	}
}
