/*
 * Holds one enhancement's settings as a serializable record that Unity's inspector can fill in,
 * and turns such a record into a live IEnhancement. The factory switches on enhancementType and
 * hands the whole record to the matching Enhancement_ class, whose constructor copies these fields
 * into the new instance.
 */
using UnityEngine;

[System.Serializable]
public class EnhancementData
{
	public string name;
	public EnhancementBase.Type enhancementType;
	public float duration;
	public float bonus;
	public IncrementType incrementType;
	public float incrementValue;
	public GameObject effectLabel; // Display for effect on level-select window
	public bool timerRunsOffline;

	/// <summary>
	/// Returns a new object on every call, so records sharing a type still get separate instances.
	/// </summary>
	public static IEnhancement EnhancementFactory(EnhancementData data)
	{
		switch(data.enhancementType)
		{
		case EnhancementBase.Type.EnergyPerSecondBonus:
			return new Enhancement_EPSValue(data);
			
		case EnhancementBase.Type.EnergyPerClickBonus:
			return new Enhancement_EPCValue(data);
			
		case EnhancementBase.Type.PercentageEnergyPerSecondBonus:
			return new Enhancement_EPSPercent(data);
			
		case EnhancementBase.Type.PercentageEnergyPerClickBonus:
			return new Enhancement_EPCPercent(data);
			
		case EnhancementBase.Type.UpgradeModification:
			return new Enhancement_Upgrade(data);
			
		case EnhancementBase.Type.AllEnergyBonus:
			return new Enhancement_AllEnergyPercent(data);
			
		case EnhancementBase.Type.AllEnergyMultiplier:
			return new Enhancement_AllEnergyMult(data);
			
		case EnhancementBase.Type.IAppPercentageEnergyPerClickBonus:
			return new Enhancement_EPCInApp(data);
			
		case EnhancementBase.Type.IAppPercentageEnergyPerSecondBonus:
			return new Enhancement_EPSInApp(data);
			
		// A type with no case here gives null, and EnhancementList then stores that null under the
		// record's name.
		default:
			return null;
		}
	}
}
