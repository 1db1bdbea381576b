/*
 * Describes one lottery prize: its award and penalty ranges, a signed outcome level and the energy
 * change to apply. Initialize binds the win and lose actions from prizeType. A caller stores a
 * level with DetermineOutcome, possibly taken from GetRandomPrizeLevels, and ClaimPrize turns it
 * into an amount inside that level's band and runs the matching action. ApplyModifier and
 * RemoveModifier scale the range bounds through LotteryModifierCalculator and keep the factor so
 * it can be divided back out, while the static maxima are shared by all instances.
 */
using UnityEngine;
using System;

[Serializable]
public class LotteryPrize
{
    /// <summary>
    /// Defines available actions applied on win or on lose.
    /// The class instance needs to have predefined action functions.
    /// </summary>
    public delegate void PrizeAction();

    public string name;
    
    public Type prizeType;
    
    /// <summary>
    /// Each range is split into prizeLevels equal bands, one per level, by GetRangeParameter.
    /// </summary>
    public float minAward;
    public float maxAward;
    public float minPenalty;
    public float maxPenalty;

    public float successChance = .5f; // shouldn't be set in inspector

    /// <summary>
    /// Shared by all prizes and only ever raised, by UpdateAbsoluteRecords.
    /// </summary>
    static float absoluteMaxAward = 0f;
    static float absoluteMaxPenalty = 0f;

    /// <summary>
    /// Returns number distinct levels from 1 to prizeLevels, each made negative when its Roll
    /// against successChances[i] fails; number must not exceed prizeLevels and successChances needs
    /// at least number entries, or an index goes out of range.
    /// </summary>
    public static short[] GetRandomPrizeLevels(short number, float[] successChances)
    {
        //random from 1 to 3;
        short[] weights = new short[prizeLevels];
        // Pool of candidate levels 1, 2, 3.
        for (short i = 0; i < prizeLevels; ++i)
        {
            weights[i] = (short)(i + 1);
        }

        short[] result = new short[number];

        int index;
        short level;
        // Swap algorithm
        for (short i = 0; i < number; ++i)
        {
            // Partial Fisher-Yates shuffle: the pick comes from the unused front part (the int
            // Range excludes its max), then is swapped into the tail so it cannot repeat; e.g.
            // pool 1,2,3 and index 1 give level 2, leaving 1,3 in front for the next pick.
            index = UnityEngine.Random.Range(0, prizeLevels - i);
            
            level = weights[index];
            result[i] = Roll(successChances[i]) ? level : (short)(-level);
            
            weights[index] = weights[prizeLevels - 1 - i];
            weights[prizeLevels - 1 - i] = level;
        }

        return result;
    }

    /// <summary>
    /// Succeeds when a uniform roll is below successChance, so 0 never succeeds and 0.25 succeeds
    /// about one time in four.
    /// </summary>
    private static Boolean Roll(float successChance)
    {
        float last = UnityEngine.Random.Range(0f, 1f);
        if (last < successChance)
        {
            return true;
        }
        return false;
    }

    [SerializeField] Single outcomeAmount;
    public float OutcomeAmount {
        get {
            return outcomeAmount;
        }
        // Amounts above MaxEnergy are capped, and negative penalty amounts pass unchanged; a NaN
        // becomes MaxEnergy when current energy exceeds a tenth of MaxEnergy, otherwise 100 with
        // an error logged.
        private set {
            // Safety decision in case something went wrong.
            // Best thought rough boubdaries for player energy.
            var awfulOutcome = Single.IsNaN(value) && EnergyManager.Instance.CurrentEnergy > EnergyManager.MaxEnergy / 10f;
            if (value > EnergyManager.MaxEnergy || awfulOutcome)
            {
                outcomeAmount = EnergyManager.MaxEnergy;
            }
            else if (!Single.IsNaN(value))
            {
                outcomeAmount = value;
            }
            else
            {
                outcomeAmount = 100f;
                Debug.LogError("Lottery outcome amount is NaN!");
            }
        }
    }
    /// <summary>
    /// Signed level: positive is a win, zero or negative a loss; DetermineOutcome sets it.
    /// </summary>
    [SerializeField] Int16 outcome;
    /// <summary>
    /// Allows one claim per DetermineOutcome.
    /// </summary>
    [SerializeField] Boolean isSet;
    /// <summary>
    /// Signed level last used by DetermineAmount.
    /// </summary>
    public Int16 prizeSize {
        get;
        private set;
    }

    // Count of the last strip value is prizeLevels-1
    private static ushort prizeLevels = 3;

    /// <summary>
    /// Defines which prize field will be modified
    /// </summary>
    public enum ModifyableField
    {
        MinimumAward,
        MaximumAward,
        MinimumPenalty,
        MaximumPenalty,
        All
    }

    public enum Type
    {
        Nothing,
        BonusEnergy
    }

    /// <summary>
    /// Bound by Initialize; Clone rebinds them so they act on the copy.
    /// </summary>
    PrizeAction onWin;
    PrizeAction onLose;

    public void SetWinAction(PrizeAction wa)
    {
        onWin = wa;
    }
    public void SetLoseAction(PrizeAction la)
    {
        onLose = la;
    }

    /// <summary>
    /// Holds the factor last applied to each bound so RemoveModifier can divide it out; 1 means
    /// unmodified.
    /// </summary>
    struct LPModifier
    {
        public float minAward;
        public float maxAward;
        public float minPenalty;
        public float maxPenalty;

        public LPModifier(float minAw, float maxAw, float minPen, float maxPen)
        {
            minAward = minAw;
            maxAward = maxAw;
            minPenalty = minPen;
            maxPenalty = maxPen;
        }

        public void SetAll(float f)
        {
            minAward = f;
            maxAward = f;
            minPenalty = f;
            maxPenalty = f;
        }
    }

    LPModifier modifier = new LPModifier(1f, 1f, 1f, 1f);

    /// <summary>
    /// Translates possible reward type to applicable action
    /// And validates that prize type is applicable.
    /// </summary>
    public void Initialize()
    {
        // BonusEnergy binds both actions to energy changes, and any unrecognised value falls to
        // default and is reset to Nothing.
        switch (prizeType)
        {
            case Type.Nothing:
                onWin = DoNothing;
                onLose = DoNothing;
                break;
            case Type.BonusEnergy:
                onWin = AddEnergy;
                onLose = SubtractEnergy;
                break;
            default:
                prizeType = Type.Nothing;
                onWin = DoNothing;
                onLose = DoNothing;
                break;
        }
    }

    /// <summary>
    /// With alwaysWinning, -2 is stored as 2; a level of 0 stays 0 and counts as a loss.
    /// </summary>
    public void DetermineOutcome(short level, Boolean alwaysWinning = false)
    {
        if (alwaysWinning)
        {
            outcome = Math.Abs(level);
            isSet = true;
            return;
        }

        outcome = level;
        isSet = true;
    }

    public Boolean ClaimPrize(Boolean noRiskOverCurrentAmount = true, Boolean predeterminedAmount = false)
    {
        var isPositive = false;
        // Without a stored outcome nothing is paid and false is returned, the same as for a loss.
        if (!isSet)
        {
            Debug.LogWarning("Cannot claim the prize before the outcome was determined.\nCall DetermineOutcome() before this");
            return isPositive;
        }

        isPositive = ClaimAction(noRiskOverCurrentAmount, predeterminedAmount);
        // Cleared so the same outcome cannot be claimed twice.
        isSet = false;
        return isPositive;
    }

    /// <summary>
    /// Returns whether the outcome was a win; with predeterminedAmount the amount set by
    /// PredetermineAmount is kept instead of being drawn again.
    /// </summary>
    Boolean ClaimAction(Boolean noRiskOverCurrentAmount = true, Boolean predeterminedAmount = false)
    {
        Boolean isPositive;
        if (outcome > 0)
        {
            if (!predeterminedAmount)
            {
                OutcomeAmount = DetermineAmount(outcome, noRiskOverCurrentAmount);
            }
            isPositive = true;
            onWin();
        }
        else
        {
            if (!predeterminedAmount)
            {
                // Penalty amounts come back negative from DetermineAmount.
                OutcomeAmount = DetermineAmount(outcome, noRiskOverCurrentAmount);
            }
            isPositive = false;
            onLose();
        }
        return isPositive;
    }

    void ReclaimAction(Boolean increase)
    {
        // onWin runs when increase is set and outcome is nonzero; otherwise onLose runs.
        if (outcome > 0 && increase || outcome < 0 && increase)
        {
            onWin();
        }
        else
        {
            onLose();
        }
    }

    /// <summary>
    /// Temporarily scales and rounds the stored amount, runs an action, then restores it; e.g. 40
    /// with factor 2 gives 80, with increase false it becomes -80 for the action, is flipped back
    /// to 80 and ends as 40. Rounding means 40.4 with factor 1 ends as 40.
    /// </summary>
    public void ReclaimPrize(Boolean increase, float factor = 1f)
    {
        // Adjust current amount before action 
        OutcomeAmount = Mathf.Round(OutcomeAmount * factor);
        // Decrease would apply opposite action, so invert variable before decrease
        if (!increase)
            OutcomeAmount = -OutcomeAmount;
        ReclaimAction(increase);
        if (!increase)
            OutcomeAmount = -OutcomeAmount;

        // Rollback to previous state
        OutcomeAmount = Mathf.Round(OutcomeAmount/factor);
    }

    /// <summary>
    /// A fresh prize with no-op actions; its outcome is 0 and unset, so claiming it only logs a
    /// warning.
    /// </summary>
    public static LotteryPrize GetNothingPrize()
    {
        var l = new LotteryPrize();
        l.prizeType = Type.Nothing;
        l.Initialize();
        return l;
    }

    public Boolean ProbeOutcome()
    {
        return outcome > 0;
    }

    /// <summary>
    /// Keeps the magnitude and flips only the sign; 0 stays 0.
    /// </summary>
    public void ForceLucky()
    {
        outcome = Math.Abs(outcome);
    }

    public void ForceUnlucky()
    {
        outcome = (Int16)(-Math.Abs(outcome));
    }

    public Int16 ProbeOutcomeSize()
    {
        return outcome;
    }

    public LotteryPrize Clone()
    {
        // MemberwiseClone copies delegates still bound to the original, so Initialize rebinds them
        // to the copy; otherwise AddEnergy would read the original's amount.
        var prize = (LotteryPrize)this.MemberwiseClone();
        prize.Initialize();
        return prize;
    }

    /// <summary>
    /// Applies the modifier from LotteryModifierCalculator
    /// The modifier is independent of the current value (this is calculated to ensure that the value 
    /// is always random), so if a new value is appointed, the modifier
    /// is recalculated (by submessage to LotteryModifierCalculator)
    /// </summary>
    /// <param name="selField">Sel field - the field that should be modified.</param>
    public void ApplyModifier(ModifyableField selField)
    {
        // The previous factor is divided out first so repeated calls do not stack.
        RemoveModifier(selField);
        
        LotteryModifierCalculator.Instance.DoNotRecalculateModifier(false);
        switch (selField)
        {
            case ModifyableField.MinimumAward:
                modifier.minAward = LotteryModifierCalculator.Instance.GetModifier();
                minAward = LotteryModifierCalculator.Instance.ModifiedReward(minAward, RewardType.Energy);
                break;
            case ModifyableField.MaximumAward:
                modifier.maxAward = LotteryModifierCalculator.Instance.GetModifier();
                maxAward = LotteryModifierCalculator.Instance.ModifiedReward(maxAward, RewardType.Energy);
                break;
            case ModifyableField.MinimumPenalty:
                modifier.minPenalty = LotteryModifierCalculator.Instance.GetModifier();
                minPenalty = LotteryModifierCalculator.Instance.ModifiedReward(minPenalty, RewardType.Energy);
                break;
            case ModifyableField.MaximumPenalty:
                modifier.maxPenalty = LotteryModifierCalculator.Instance.GetModifier();
                maxPenalty = LotteryModifierCalculator.Instance.ModifiedReward(maxPenalty, RewardType.Energy);
                break;
            case ModifyableField.All:
                // All four bounds share one factor here.
                modifier.SetAll(LotteryModifierCalculator.Instance.GetModifier());
                minAward = LotteryModifierCalculator.Instance.ModifiedReward(minAward, RewardType.Energy);
                maxAward = LotteryModifierCalculator.Instance.ModifiedReward(maxAward, RewardType.Energy);
                minPenalty = LotteryModifierCalculator.Instance.ModifiedReward(minPenalty, RewardType.Energy);
                maxPenalty = LotteryModifierCalculator.Instance.ModifiedReward(maxPenalty, RewardType.Energy);
            break;
            default:
                break;
        }

        UpdateAbsoluteRecords();
    }

    public void RemoveModifier(ModifyableField selField)
    {
        switch (selField)
        {
            case ModifyableField.MinimumAward:
                // A bound of 15 with stored factor 1.5 returns to 10, and the factor resets to 1
                // so a second call changes nothing.
                minAward /= modifier.minAward;
                modifier.minAward = 1f;
                break;
            case ModifyableField.MaximumAward:
                maxAward /= modifier.maxAward;
                modifier.maxAward = 1f;
                break;
            case ModifyableField.MinimumPenalty:
                minPenalty /= modifier.minPenalty;
                modifier.minPenalty = 1f;
                break;
            case ModifyableField.MaximumPenalty:
                maxPenalty /= modifier.maxPenalty;
                modifier.maxPenalty = 1f;
                break;
            case ModifyableField.All:
                minAward /= modifier.minAward;
                modifier.minAward = 1f;
                maxAward /= modifier.maxAward;
                modifier.maxAward = 1f;
                minPenalty /= modifier.minPenalty;
                modifier.minPenalty = 1f;
                maxPenalty /= modifier.maxPenalty;
                modifier.maxPenalty = 1f;
                break;
        }

        UpdateAbsoluteRecords();
    }

    void UpdateAbsoluteRecords()
    {
        // The records start at 0, so negative bounds never register.
        if (maxAward > absoluteMaxAward)
        {
            absoluteMaxAward = maxAward;
        }
        if (maxPenalty > absoluteMaxPenalty)
        {
            absoluteMaxPenalty = maxPenalty;
        }
    }

    float DetermineAmount(Int16 prizeLevel, Boolean safetyOn = true)
    {
        // Level 0 or a magnitude above prizeLevels yields 0.
        if (prizeLevel == 0 || Mathf.Abs(prizeLevel) > prizeLevels)
        {
            return 0f;
        }

        var isPositive = prizeLevel > 0;
        if (isPositive)
        {
            // Example: minAward 30 and maxAward 90 give bands of 20, so level 2 draws between 50
            // and 70.
            var value = UnityEngine.Random.Range(GetRangeParameter(minAward, maxAward, prizeLevel), GetRangeParameter(minAward, maxAward, prizeLevel, false));

            prizeSize = prizeLevel;
            return value;
        }
        else
        {
            // Penalties use the same bands and are negated: minPenalty 10, maxPenalty 40 and level
            // -3 draw from 30 to 40, giving -30 to -40.
            var value = -UnityEngine.Random.Range(GetRangeParameter(minPenalty, maxPenalty, prizeLevel), GetRangeParameter(minPenalty, maxPenalty, prizeLevel, false));

            prizeSize = prizeLevel;
            return value;
        }
    }

    private float GetRangeParameter(float minValue, float maxValue, short level, Boolean minimum = true)
    {
        level = Math.Abs(level);
        var width = maxValue - minValue;
        // Band width; level n covers minValue + (n-1)*div up to minValue + n*div.
        var div = width / prizeLevels;
        var increment = div * (level - 1);
        if (minimum)
        {
            return minValue + increment;
        }
        return minValue + increment + div;
    }

    /// <summary>
    /// This method for special purposes, so that claiming and display of value
    /// might be done as spetated actions
    /// if level is positive the result is positive else negative
    /// </summary>
    public float PredetermineAmount(Int16 level)
    {
        // Goes through the setter's clamping, so the returned value may differ from the drawn one.
        OutcomeAmount = DetermineAmount(level);
        return OutcomeAmount;
    }

    void AddEnergy()
    {
        EnergyManager.Instance.AddEnergy(OutcomeAmount);
    }

    /// <summary>
    /// The penalty amount is already negative, so adding it lowers energy.
    /// </summary>
    void SubtractEnergy()
    {
        EnergyManager.Instance.AddEnergy(OutcomeAmount);
    }

    /// <summary>
    /// Static no-op used by Nothing prizes.
    /// </summary>
    static void DoNothing()
    {

    }
}
