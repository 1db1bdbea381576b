using UnityEngine;
using System.Collections.Generic;

public delegate void UpgradePurchasedHandler(Upgrade u, float price);

/// <summary>
/// Base of the item and building shops: it sells the upgrades in availableItems and keeps their
/// summed effect in EnergyPerPeriod.
/// </summary>
public abstract class UpgradeManager : MonoBehaviour
{
	public GUIAssetLoader guiAssetLoader;

	protected float epp;
	protected Upgrade[] availableItems;

	/// <summary>
	/// Each upgrade's share of EnergyPerPeriod, as it was last handed in.
	/// </summary>
	Dictionary<Upgrade, float> shares = new Dictionary<Upgrade, float>();

	PrerequisiteManager prerequisites;

	public event UpgradePurchasedHandler OnUpgradePurchased;

	public abstract float EnergyPerPeriod { get; set; }

	/// <summary>
	/// An upgrade's id is its index in availableItems.
	/// </summary>
	public void assignAvailableUpgradeIds()
	{
		for (int i = 0; i < availableItems.Length; i++)
		{
			availableItems[i].id = i;
		}
	}

	public void LoadAtLevels()
	{
		foreach (Upgrade u in availableItems)
		{
			u.LoadAtLevel();
		}
		PollPrerequisites();
	}

	/// <summary>
	/// Returns -1 for an unknown name.
	/// </summary>
	public int GetIdFromName(string name)
	{
		for (int i = 0; i < availableItems.Length; i++)
		{
			if (availableItems[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Spends the price and raises the level by one; false, and nothing spent, when the upgrade is
	/// not available or the energy does not cover the price.
	/// </summary>
	public bool PurchaseUpgrade(int id)
	{
		Upgrade u = availableItems[id];
		float price = u.Price();
		if (!u.IsAvailable() || price > Singleton<EnergyManager>.Instance.CurrentEnergy || price > EnergyManager.MaxEnergy)
		{
			return false;
		}

		Singleton<EnergyManager>.Instance.AddEnergy(-price);
		u.level = u.level + 1;
		ChangeSingleModifier(u, u.level - 1, u.level);
		u.OnLevelBought();
		PollPrerequisites();

		if (OnUpgradePurchased != null)
		{
			OnUpgradePurchased(u, price);
		}
		return true;
	}

	/// <summary>
	/// Replaces the upgrade's share, counted at previousLevel, with its effect at newLevel under its
	/// current modifier.
	/// </summary>
	public void ChangeSingleModifier(Upgrade u, int previousLevel, int newLevel)
	{
		float previousShare;
		shares.TryGetValue(u, out previousShare);
		float share = u.EffectPerPeriod(newLevel) * u.eppModifier;
		shares[u] = share;
		EnergyPerPeriod = epp + share - previousShare;
	}

	/// <summary>
	/// Each upgrade that names a prerequisite waits for it before it can be bought.
	/// </summary>
	public void ApplyPrerequisites(PrerequisiteManager manager)
	{
		prerequisites = manager;
		foreach (Upgrade u in availableItems)
		{
			if (!string.IsNullOrEmpty(u.prerequisiteId))
			{
				IPrerequisite prereq = manager.GetPrerequisite(u.prerequisiteId);
				if (prereq != null)
				{
					u.SetPrerequisite(prereq);
				}
			}
		}
	}

	/// <summary>
	/// A building-level prerequisite does not watch its building, so its callers poll: after
	/// levels change, the complex prerequisites check their parts and grant their enhancements.
	/// </summary>
	void PollPrerequisites()
	{
		if (prerequisites == null)
		{
			return;
		}
		foreach (ComplexPrerequisite prereq in prerequisites.complexPrerequisites)
		{
			prereq.CheckCompletionStatus();
		}
	}
}
