/*
 * Models one purchasable battery upgrade whose level is stored per upgrade name in PlayerData and
 * read lazily on first use. Price and effect are recomputed from the level by a piecewise power
 * curve whenever the level changes. Purchase spends energy, then ApplyEffect adds the effect to
 * the BatteryController capacity or charge rate and raises the level. Every tenth level (by the
 * shared gap) the effect gains a larger multiplier, and the battery's existing total is rescaled
 * so earlier purchases count at the new multiplier too.
 */
using UnityEngine;

[System.Serializable]
public class BatteryUpgrade
{
    public enum UpgradeType { Capacity, Rate }
    /// <summary>
    /// Guards the lazy load in Level; Price and UnmodifiedEffect also check it, because reading
    /// Level inside RefreshPriceAndEffect is what triggers the load.
    /// </summary>
    private bool isLevelInited = false;
    private int levelInner = 0;
    private float priceInner = 0f;
    private float effectInner = 0f;

    public string name;
    public float basePrice;
    public float baseEffect;
    public static int upgradeModifierLevelGap = 10;
    public float priceIncreaseFactor = 1f;
    public float effectIncreaseFactor = 1f;
    public float[] priceIncreaseFactorSet;
    public float[] effectIncreaseFactorSet;
    public string spriteName;
    public UpgradeType type;

    public int Level {
        get {
            if(!isLevelInited) {
                levelInner = Singleton<PlayerData>.Instance.LoadBatteryUpgradeLevel(name);
                isLevelInited = true;
            }
            return levelInner;
        }
        // Writing the level saves it at once and recalculates the cached price and effect, so
        // Level++ in ApplyEffect keeps storage and cache in step.
        private set {
            levelInner = value;
            Singleton<PlayerData>.Instance.SaveBatteryUpgradeLevel(name, levelInner, true);
            RefreshPriceAndEffect();
        }
    }

    public float Price {
        get {
            if(!isLevelInited) {
                RefreshPriceAndEffect();
            }
            return priceInner;
        }
    }

    public float UnmodifiedEffect {
        get {
            if(!isLevelInited) {
                RefreshPriceAndEffect();
            }
            return effectInner;
        }
    }

    public float Effect {
        get {
            return UnmodifiedEffect * UpgradeLevelMultiplier;
        }
    }

    /// <summary>
    /// Level / gap is integer division, so Floor changes nothing; with gap 10, level 25 gives 2 + 1
    /// = 3, and levels 0 to 9 give 1.
    /// </summary>
    public float UpgradeLevelMultiplier {
        get {
            return Mathf.Floor(Level / upgradeModifierLevelGap) + 1f;
        }
    }

    public float NextEffectForText {
        get {
            switch(type) {
                case UpgradeType.Rate:
                    // Reads the cached field directly, so it returns 0 until Level, Price or
                    // UnmodifiedEffect has been read once; the factor 3600 matches the hourly rate
                    // shown in the window.
                    return effectInner * 3600f;
                case UpgradeType.Capacity:
                default:
                    return UnmodifiedEffect;
            }
        }
    }

    public float NextEffectRaw {
        get {
            return DifferingPow(Level + 1, baseEffect, effectIncreaseFactorSet, effectIncreaseFactor);
        }
    }

    public void ApplyEffect() {

        // Runs when the level is a multiple of the gap, including 0, where the multiplier is 1 and
        // ApplyMultiplier returns without change.
        if(Level % upgradeModifierLevelGap == 0) {
            ApplyMultiplier(Mathf.RoundToInt(UpgradeLevelMultiplier));
        }

        switch(type) {
            case UpgradeType.Capacity:
                Singleton<BatteryController>.Instance.Capacity += Effect;
                break;
            case UpgradeType.Rate:
                Singleton<BatteryController>.Instance.ChargeRate += Effect;
                break;
        }

        Level++;
    }

    private void ApplyMultiplier(int nextMullevel) {
        if(nextMullevel < 2)
            return;
            
        switch(type) {
            case UpgradeType.Capacity:
                // Scaling by n/(n-1) lifts everything earned at multiplier n-1 to multiplier n; at
                // level 10 the capacity doubles before the new effect is added.
                Singleton<BatteryController>.Instance.Capacity =  Singleton<BatteryController>.Instance.Capacity * ((float)nextMullevel / (nextMullevel - 1));
                break;
            case UpgradeType.Rate:
                Singleton<BatteryController>.Instance.ChargeRate = Singleton<BatteryController>.Instance.ChargeRate * ((float)nextMullevel / (nextMullevel - 1));
                break;
        }
    }

    /// <summary>
    /// The first modifier covers gap-2 levels, each later modifier covers gap levels, and any
    /// remaining levels use defaultModifier. With gap 10, level 12 and modifiers [a, b], the result
    /// is base·a^8·b^4; level 20 gives base·a^8·b^10·default^2. An empty array gives
    /// base·default^level.
    /// </summary>
    private float DifferingPow(int level, float baseValue, float[] modifiers, float defaultModifier = 1f) {
        float result = baseValue;
        if(modifiers.Length > 0) {
            GetDifferingPowSubResult(ref result, ref level, upgradeModifierLevelGap - 2, modifiers[0]);
            if(level < 0) {
                return result;
            }
            for(int i = 1; i < modifiers.Length; i++) {
                GetDifferingPowSubResult(ref result, ref level, upgradeModifierLevelGap, modifiers[i]);
                if(level < 0) {
                    return result;
                }
            }
        }
        result *= Mathf.Pow(defaultModifier, level);
        return result;
    }

    /// <summary>
    /// Applies up to gap levels of one modifier; a negative remaining level tells the caller the
    /// levels ran out inside this band.
    /// </summary>
    private void GetDifferingPowSubResult(ref float result, ref int level, int gap, float modifier) {
        if(level >= gap) {
            level -= gap;
            result *= Mathf.Pow(modifier, gap);
        } else {
            result *= Mathf.Pow(modifier, level);
            level -= gap;
        }
    }

    private void RefreshPriceAndEffect() {
        priceInner = DifferingPow(Level, basePrice, priceIncreaseFactorSet, priceIncreaseFactor);
        effectInner = DifferingPow(Level, baseEffect, effectIncreaseFactorSet, effectIncreaseFactor);
    }

    public bool Purchase() {
        // If the player cannot afford it, the method returns false and changes nothing.
        if(Singleton<EnergyManager>.Instance.CurrentEnergy >= Price) {
            Singleton<EnergyManager>.Instance.AddEnergy(-Price);
            ApplyEffect();
            Singleton<PlayerData>.Instance.UpdatePassableValues();
            return true;
        }

        return false;
    }

}
