using UnityEngine;
using System;

/// <summary>
/// Something the player buys level by level: an item or a building. Its price grows with each
/// level, and every enhancementLevelGap levels its effect is multiplied by enhancementMultiplier.
/// </summary>
[Serializable]
public class Upgrade
{
	public string name;
	public string spriteName;
	[NonSerialized] public int id;

	public float basePrice = 10f;
	public float priceMultiplier = 1.15f;
	public float startingEffect = 1f;
	public float effectMultiplier = 1f;

	public int enhancementLevelGap = 10;
	public float enhancementMultiplier = 2f;
	/// <summary>
	/// Identifier of the prerequisite that must be met before the upgrade can be bought; empty for
	/// none.
	/// </summary>
	public string prerequisiteId;

	[NonSerialized] public float eppModifier = 1f;

	IPrerequisite prerequisite;
	int levelInner;
	int enhancementIncrementLevelInner;
	float effectBonus;

	public event Action OnStateChanged;

	public virtual int level
	{
		get { return levelInner; }
		set { levelInner = value; }
	}

	/// <summary>
	/// How many enhancement steps the upgrade has reached.
	/// </summary>
	protected virtual int enhancementIncrementLevel
	{
		get { return enhancementIncrementLevelInner; }
		set { enhancementIncrementLevelInner = value; }
	}

	/// <summary>
	/// The starting effect with the bonus of any Enhancement_Upgrade on it, e.g. 2 with a bonus of
	/// 0.5 gives 3.
	/// </summary>
	public float StartingEffect
	{
		get { return startingEffect * (1f + effectBonus); }
	}

	public float Price()
	{
		return basePrice * Mathf.Pow(priceMultiplier, level);
	}

	/// <summary>
	/// Each level adds the starting effect once: level 3 with a start of 2 gives 6.
	/// </summary>
	public virtual float EffectPerPeriod(int level)
	{
		return StartingEffect * level;
	}

	public virtual bool IsAvailable()
	{
		return prerequisite == null || prerequisite.IsMet();
	}

	/// <summary>
	/// Subclasses set the saved level first; the saved enhancement steps then give the modifier,
	/// and the whole effect of the level is handed to the manager.
	/// </summary>
	public virtual void LoadAtLevel()
	{
		eppModifier = Mathf.Pow(enhancementMultiplier, enhancementIncrementLevel);
		ApplyPlainEffect();
	}

	/// <summary>
	/// Called by the manager once a purchase raised the level; every enhancementLevelGap levels
	/// the effect steps up.
	/// </summary>
	public void OnLevelBought()
	{
		if (level % enhancementLevelGap == 0)
		{
			enhancementIncrementLevel = enhancementIncrementLevel + 1;
			ApplyEnhancement();
		}
		FireOnStateChangedEvent();
	}

	/// <summary>
	/// An Enhancement_Upgrade adds its bonus to the effect, and takes it back with a negative one.
	/// </summary>
	public void ModifyEffect(float bonus)
	{
		effectBonus += bonus;
		ApplyEnhancement();
	}

	public void SetPrerequisite(IPrerequisite prereq)
	{
		prerequisite = prereq;
		prerequisite.OnStatusChanged += FireOnStateChangedEvent;
		FireOnStateChangedEvent();
	}

	protected virtual void ApplyEnhancement()
	{
		eppModifier = Mathf.Pow(enhancementMultiplier, enhancementIncrementLevel);
	}

	protected virtual void ApplyPlainEffect()
	{
		FireOnStateChangedEvent();
	}

	void FireOnStateChangedEvent()
	{
		if (OnStateChanged != null)
		{
			OnStateChanged();
		}
	}
}
