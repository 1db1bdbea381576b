/*
 * A singleton base that scales rewards by a modifier. At Awake it adds a per-click and a passive
 * energy tracker, each registering over 60-second intervals. Reading modifier either returns the
 * subclass's saved value or recalculates, in which case the result goes through a high-water mark
 * stored in PlayerData under the concrete type name, is saved and is returned.
 */
using UnityEngine;

public abstract class ModifierCalculator<T>
: Singleton<T>
where T: MonoBehaviour
{
	protected const float decisionInterval = 60;

	/// <summary>
	/// As a static in a generic class, each closed type T has its own copy, loaded in Awake from
	/// PlayerData.
	/// </summary>
	static float topModifier = 0;

	protected float modifier
	{
		get
		{
			// Recalculation is off by default, so the saved value is returned without
			// recalculating or saving until DoNotRecalculateModifier(false) is called.
			if(modifierUpdateAllowed)
			{
				CalculateModifiers();
			}
			else
			{
				return LoadModifier();
			}

			float effect = GetSummaryModifier();
			SaveModifier(effect);
			return effect;
		}

		set
		{
		}
	}


	protected bool modifierUpdateAllowed = false;
	
	protected abstract float LoadModifier();
	protected abstract void SaveModifier(float mod);
	
	protected PerClickEnergyTracker crt;
	protected PassiveEnergyTracker pet;
	
	protected float modifier_energyCollection = 1.0f;
	
	protected float modifier_energyCollection_increasePerPoint = 0.0003f;
	protected float modifier_CPS = 1.0f;
	protected float modifier_CPS_increasePerPoint = 0.01f;
	protected float modifier_EPS = 1.0f;
	protected float modifier_EPS_increasePerPoint = 0.01f;

	void Awake()
	{
        topModifier = Singleton<PlayerData>.Instance.LoadMaxModifierLevel(this.GetType().ToString());

		AddClickRateCounter();

		AddPassiveEnergyTracker();
	}

	void AddClickRateCounter()
	{
		crt = gameObject.AddComponent<PerClickEnergyTracker>();
		crt.interval = decisionInterval;
		crt.StartRegistering();
	}

	void AddPassiveEnergyTracker()
	{
		pet = gameObject.AddComponent<PassiveEnergyTracker>();
		pet.interval = decisionInterval;
		pet.StartRegistering();
	}

	public virtual float ModifiedReward(float origReward, RewardType type)
	{
		float reward = origReward*modifier;

		// Rewards are capped at EnergyManager.MaxEnergy.
		if(reward > EnergyManager.MaxEnergy)
		{
			reward = EnergyManager.MaxEnergy;
		}

		return reward;
	}

	protected virtual void CalculateModifierByEnergyCollected()
	{
		// For example, 1000 energy collected gives 1 + 1000*0.0003 = 1.3.
		modifier_energyCollection = 1f + Singleton<ProgressTracker>.Instance.TotalEnergyCollected * modifier_energyCollection_increasePerPoint;
	}

	protected virtual void CalculateModifierByCPS()
	{
		modifier_CPS = 1f + crt.EnergyGenerated * modifier_CPS_increasePerPoint;
	}

	protected virtual void CalculateModifierByEPS()
	{
		modifier_EPS = 1f + pet.EnergyGenerated * modifier_EPS_increasePerPoint;
	}

	public void DoNotRecalculateModifier(bool option)
	{
		// Passing true stops recalculation, and passing false allows it.
		modifierUpdateAllowed = !option;
	}
	
	protected virtual void CalculateModifiers()
	{
		CalculateModifierByEnergyCollected();
		CalculateModifierByCPS();
		CalculateModifierByEPS();
	}

    protected virtual float GetSummaryModifier()
    {
        // For example, a CPS of 1.2 and an EPS of 1.4 average to 1.3. If the stored top is 1.5,
        // then 1.5 is returned, so the modifier never goes down.
        float newModifier = (modifier_CPS + modifier_EPS)/2f;
        if (topModifier < newModifier)
		{
			topModifier = newModifier;
			Singleton<PlayerData>.Instance.SaveMaxModifierLevel(this.GetType().ToString(), topModifier, true);
		}
		return topModifier;
    }
}
