/*
 * Base for a timed or permanent bonus. ApplyEffect and RemoveEffect toggle the active flag, raise
 * the started and finished events and call the subclass hooks DoEffectApplication and
 * DoEffectRemoval. EnhancementManager runs the countdown for effects with a positive duration.
 * ApplyEffectFromTime resumes an effect with a shorter remaining time, and RemoveEffect restores
 * the configured duration afterwards. Increment grows the bonus or changes the duration according
 * to incrType.
 */
using UnityEngine;

public class EnhancementBase : IEnhancement {
	public enum Type {
		PercentageEnergyPerClickBonus,
		PercentageEnergyPerSecondBonus,
		EnergyPerClickBonus,
		EnergyPerSecondBonus,
		UpgradeModification,
		AllEnergyBonus,
		AllEnergyMultiplier,
        IAppPercentageEnergyPerClickBonus,
        IAppPercentageEnergyPerSecondBonus,
	}
	public string name;
    public Type enhancementType;
    public float duration;
    public float bonus;
    public GameObject effectLabel;

    public bool timerRunsOffline = false;

	public event EnhancementEventHandler OnEffectStarted;
	public event EnhancementEventHandler OnEffectFinished;

    protected bool isActive = false;

    protected float effectStartTime;
    protected float origDuration;

    protected IEnhancementHost host;

    //Parameters for incrementing over transcendence.
    protected IncrementType incrType;
    protected float incrementAmount;

	public void ApplyEffect() {
		if (isActive) {
			return;
		}
        effectStartTime = Time.time;
		// The started event fires before isActive is set, so handlers calling IsActive still see
		// false.
		FireEffectStartedEvent ();
		isActive = true;
		StartCountdown ();
		DoEffectApplication ();
	}

    public void ApplyEffectFromTime(float time)
    {
		if (!IsTemporary ()) {
			return;
		}
		// Example: a configured duration of 60 and a time of 20 run a 20-second countdown, and
		// RemoveEffect puts 60 back; a time of 0 or less restores 60 and applies nothing.
		origDuration = duration;
        duration = time;
        if (duration <= 0)
        {
            duration = origDuration;
            return;
        }
        ApplyEffect();
    }

    public float TimeSinceActivation() {
        float val = Time.time - effectStartTime;
        // Started at 100 with duration 30, a read at 110 gives 10 and one at 140 gives 0; a
        // permanent effect with duration 0 gives 0 once any time has passed.
        if(val > duration || val < 0)
        {
            return 0;
        } else
        {
            return val;
        }
    }

	public void RemoveEffect() {
		if (!isActive) {
			return;
		}
		isActive = false;
		FireEffectFinishedEvent ();
		DoEffectRemoval ();
        // origDuration is above zero only after ApplyEffectFromTime, so effects started by
        // ApplyEffect keep their duration.
        if(origDuration > 0)
        {
            duration = origDuration;
        }
        origDuration = 0;
	}

    public void AlertHostOfIncompleteEffect(float remainingTime)
    {
        // SetHost must have been called before either alert, as host is used without a check.
        host.AcceptEnhancementIncompleteMessage(remainingTime);
    }

    public void AlertHostOfEffectCompletion()
    {
        host.AcceptEnhancementCompleteMessage();
    }

    public void Increment()
    {
        switch (incrType)
        {
            case IncrementType.None:
                break;
            case IncrementType.Sum:
                bonus += incrementAmount;
                break;
            case IncrementType.Multiply:
                bonus = bonus * incrementAmount;
                break;
            case IncrementType.ExtendDuration:
                Singleton<EnhancementManager>.Instance.RecalculateDuration(this, -incrementAmount);
                break;
        }
    }

    public void Increment(int times)
    {
        switch (incrType)
        {
            case IncrementType.None:
                break;
            case IncrementType.Sum:
                // Matches calling Increment once per time for Sum and Multiply: bonus 2 with
                // amount 1.5 and times 2 becomes 4.5.
                bonus += (incrementAmount * times);
                break;
            case IncrementType.Multiply:
                bonus = bonus * (Mathf.Pow(incrementAmount, times));
                break;
            case IncrementType.ExtendDuration:
                Singleton<EnhancementManager>.Instance.RecalculateDuration(this, -incrementAmount * times);
                break;
        }
    }

    /// <summary>
    /// Returns null unless effectLabel exists and carries an Enhancement_Label_Controller;
    /// subclasses pick the label through GetEffectLabel_Specifics.
    /// </summary>
    public virtual GameObject GetEffectLabel() {
		if (effectLabel == null) {
			return null;			
		}

		var labelController = effectLabel.GetComponent<Enhancement_Label_Controller>();
		if (labelController == null) {
			return null;
		}

		return GetEffectLabel_Specifics(labelController);
	}

	protected virtual GameObject GetEffectLabel_Specifics(Enhancement_Label_Controller labelController) {
        return effectLabel;
	}

    public virtual void AcceptData(IEnhancementDataPackage dataPackage) {
	}

    protected virtual void DoEffectApplication(){
	}

	protected virtual void DoEffectRemoval(){
	}

	protected void StartCountdown() {
		if (IsTemporary ()) {
			Singleton<EnhancementManager>.Instance.StartEffect (this, duration);
		}
	}

	public bool IsTemporary() {
		if (duration > 0) {
			return true;
		}
		return false;
	}

	public virtual IEnhancement Clone () {
		// MemberwiseClone copies fields shallowly, so the clone shares host, effectLabel and the
		// current event subscribers with the original.
		return (IEnhancement)MemberwiseClone();
	}

    public void SetHost (IEnhancementHost host){
        this.host = host;
	}

	public bool IsActive (){
		return isActive;
	}

    public void SetBonus(float newBonus)
    {
        bonus = newBonus;
    }

    public void SetDuration(float newDur)
    {
        duration = newDur;
    }

	public float GetBonus (){
		return bonus;
	}

	public string GetName (){
		return name;
	}

	private void FireEffectStartedEvent() {
		if (OnEffectStarted != null) {
			OnEffectStarted ();
		}
	}

	private void FireEffectFinishedEvent() {
		if (OnEffectFinished != null) {
			OnEffectFinished ();
		}
	}

    public bool TimerTicksOffline()
    {
        return timerRunsOffline;
    }
}
