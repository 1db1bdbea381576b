/*
 * Hands the upgrades set in the inspector to the battery singleton on Awake.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BatteryControllerInput : MonoBehaviour{
	public BatteryUpgrade[] availableUpgrades;

	void Awake(){
		Singleton<BatteryController>.Instance.SetUpUpgrades (availableUpgrades);
	}
}
