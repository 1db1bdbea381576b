/*
 * Serializable purchase settings: owner, enhancement name, energy percentage, added charges.
 */
using System;

[System.Serializable]
public struct InAppProductSpecifics {
	public string ownerName;
	public string enhancementName;
	public float energyPercentage;
	public int chargesAdded;
}
