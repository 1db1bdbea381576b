/*
 * Holds the player's energy total and computes energy per second and per click from separate
 * additive and multiplicative bonus fields, which other components adjust through the BonusAPI
 * methods. Start loads saved values from PlayerData, notifies observers and raises
 * OnInitializationComplete. It then schedules a tick five times a second that adds one fifth of
 * the per-second rate. Every change to the total goes through AddEnergy, which clamps it and
 * notifies energy observers, while per-second bonus changes notify EPS observers. The total and
 * two bonus fields are written back to PlayerData on auto-save, pause and quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyManager : Singleton<EnergyManager> {

	public delegate void InitCompleteHandler();
	public event InitCompleteHandler OnInitializationComplete;

	/// <summary>
	/// The cap is kept as a double and exposed as a float; 1e38 is below the largest float, so the
	/// cast stays finite.
	/// </summary>
	[SerializeField] private static double EnergyLimit = 10e+37;
	public static float MaxEnergy
	{
		get
		{
			return (float) EnergyLimit;
		}
		private set
		{
			EnergyLimit = value;
		}
	}

	private bool isInited = false;
	public bool IsInited
    {
        get
        {
			return isInited;
        }
        private set
        {
			isInited = value;
		}
	}

    private double energyLevel = 0;
    public float CurrentEnergy
    {
        get
        {
            return (float)energyLevel;
        }
        private set
        {

        }
    }

    private float ticksPerSecond = 5;

	private List<IEnergyListener> energyObservers;
	private List<IEnergyListener> epsObservers;

	public float PeriodicEnergyBonus
	{
		get
		{
			// Example: buildings 10, passive 2 and enhancements 0 give 12; with multiplier 1.5,
			// overall 2 and in-app 1 that is 36, plus a final additive of 4 gives 40, then capped
			// at MaxEnergy.
			float preMulti = periodicEnergyBonus_Buildings + periodicEnergyBonus_Passive + periodicEnergyBonus_Enhancements;
            float post = periodicEnergyBonus_Multiplier * preMulti * periodicEnergyBonus_OverallMultiplier * periodicEnergyBonus_InAppMultiplier + periodicEnergyBonus_FinalAdditive;
			if (post > MaxEnergy) {
				post = MaxEnergy;
			}
			return post;
        }
		private set
		{

		}
    }

    /// <summary>
    /// Same sum as PeriodicEnergyBonus but without the overall multiplier, so the values above give
    /// 18 + 4 = 22.
    /// </summary>
    public float PeriodicEnergyBonus_NoOverallMultiplier
    {
        get
        {
            float preMulti = periodicEnergyBonus_Buildings + periodicEnergyBonus_Passive + periodicEnergyBonus_Enhancements;
            float post = periodicEnergyBonus_Multiplier * preMulti * periodicEnergyBonus_InAppMultiplier + periodicEnergyBonus_FinalAdditive;
            if (post > MaxEnergy) {
                post = MaxEnergy;
            }
            return post;
        }
        private set
        {

        }
    }

    private float periodicEnergyBonus_Multiplier = 1;

	private float periodicEnergyBonus_Buildings = 0;
	public float EPSBonus_buildings {
		get {
		    return periodicEnergyBonus_Buildings;
		}
		private set {
            periodicEnergyBonus_Buildings = value;
		}
	}

	private float periodicEnergyBonus_Passive = 0;
	private float periodicEnergyBonus_Enhancements = 0;
	private float periodicEnergyBonus_FinalAdditive = 0;
    private float periodicEnergyBonus_OverallMultiplier = 1;
	private float periodicEnergyBonus_InAppMultiplier = 1;

	// Energy per click
	private float energyPerClickMultiplier = 1;
	private float energyPerClickMultiplicativeBonus = 1;
	private float energyPerClickItemBonus = 0;
    private float energyPerClickEnhancementBonus = 0;
	private float energyPerClickInAppBonus = 1;

    private float energyPerClickBase = 1;
	public float EPCBonus_items {
		get	{
            return energyPerClickItemBonus;
		}
		private set	{
		    energyPerClickItemBonus = value;
		}
	}

	public float energyPerClick
	{
		get
		{
			// Example: base 1, item 2 and enhancement 1 sum to 4; multiplier 2 gives 8,
			// multiplicative bonus 1.5 gives 12, and in-app 2 gives 24.
			float total = energyPerClickBase + energyPerClickItemBonus + energyPerClickEnhancementBonus;

			float multiplied = energyPerClickMultiplier * total;

			float multipliedBonus = energyPerClickMultiplicativeBonus * multiplied;

            return energyPerClickInAppBonus * multipliedBonus;
        }
	}

	private void Initialize () {
		// double.Parse throws on a stored string that is not a number, which stops initialization
		// before observers are notified or IsInited is set.
		energyLevel = double.Parse(Singleton<PlayerData>.Instance.LoadEnergyLevel());

		periodicEnergyBonus_Passive = Singleton<PlayerData>.Instance.LoadEnergyPerSecondPassive();
		periodicEnergyBonus_FinalAdditive = Singleton<PlayerData>.Instance.LoadEnergyPerSecondFinalAdditive();

        Singleton<PlayerData>.Instance.RegisterForAutoSaving(new PlayerData.PrefsSaveCallback(SaveEnergyCallback));

		// Observers that subscribed before this point received the zero defaults on subscription,
		// so they are refreshed here with the loaded values.
		NotifyEnergyObservers();
		NotifyEPSObservers();
		FireInitializationEvent();
	}

	private void Start () {
        Singleton<ProgressTracker>.Instance.Waken();
        Initialize();

		// With 5 ticks per second, the first tick and each repeat come 0.2 seconds apart, and each
		// adds a fifth of PeriodicEnergyBonus, so the full rate accrues per second.
		InvokeRepeating("AddEnergyPeriodic", 1 / ticksPerSecond, 1 / ticksPerSecond);
	}

    public float LastClickValue { get; private set; }
	public void AddEnergyOnClick() {
        LastClickValue = energyPerClick;
        AddEnergy(LastClickValue);
	}

    public void AddEnergyOnClick(float factor)
    {
        LastClickValue = energyPerClick * factor;
        AddEnergy(LastClickValue);
    }

	public void AddEnergy(float additionalEnergy) {
        energyLevel += additionalEnergy;
        // Negative additions can spend energy but never take the total below 0; the top is capped
        // at EnergyLimit.
        if (energyLevel < 0) {
            energyLevel = 0;
        }

        if (energyLevel > EnergyLimit) {
            energyLevel = EnergyLimit;
        }

		// A zero addition, such as a tick with no per-second bonus, skips the notification.
		if (additionalEnergy != 0) {
            NotifyEnergyObservers();
        }
	}

	public void NotifyEnergyObservers() {
		if (energyObservers == null) {
			return;
		}

		foreach (IEnergyListener obs in energyObservers) {
			obs.Notify((float)energyLevel);
		}
	}

	public void NotifyEPSObservers() {
		if (epsObservers == null) {
			return;
		}

		foreach (IEnergyListener obs in epsObservers) {
			obs.Notify(PeriodicEnergyBonus);
		}
	}

	/// <summary>
	/// List.Add keeps duplicates, so an observer accepted twice is notified twice; a new observer
	/// gets the current total immediately.
	/// </summary>
	public void AcceptEnergyObserver(IEnergyListener obs) {
		if (energyObservers == null) {
			energyObservers = new List<IEnergyListener>();
		}
		energyObservers.Add(obs);
		obs.Notify((float)energyLevel);
	}

	public void RemoveEnergyObserver(IEnergyListener obs) {
		if (energyObservers == null) {
			energyObservers = new List<IEnergyListener>();
		}
		energyObservers.Remove(obs);
	}

	public void AcceptEPSObserver(IEnergyListener obs) {
		if (epsObservers == null) {
			epsObservers = new List<IEnergyListener>();
		}
		epsObservers.Add(obs);
        obs.Notify(PeriodicEnergyBonus);
	}

	public void RemoveEPSObserver(IEnergyListener obs) {
		if (epsObservers == null) {
			epsObservers = new List<IEnergyListener>();
		}
		epsObservers.Remove(obs);
	}

	private void AddEnergyPeriodic () {
		AddEnergy(PeriodicEnergyBonus / ticksPerSecond);
	}

	private void FireInitializationEvent() {
		IsInited = true;
		if (OnInitializationComplete != null) {
			OnInitializationComplete();
		}
	}

    #region BonusAPI

    #region EpC
    /// <summary>
    /// The per-click setters change the value energyPerClick returns on its next read and notify no
    /// observer.
    /// </summary>
    public void UpdateEnergyPerClickItemBonus (float bonus){
        energyPerClickItemBonus = bonus;
    }

    public void AddEnergyPerClickEnhancementBonus(float bonus)
    {
        energyPerClickEnhancementBonus += bonus;
    }

    public void AddToEPCMultiplier(float bonus)
    {
        energyPerClickMultiplier += bonus;
    }

    public void AddToOverallEPCMultiplier(float bonus)
    {
        energyPerClickMultiplicativeBonus += bonus;
    }

	/// <summary>
	/// In-app multipliers compound: two calls with 2 give a factor of 4, whereas
	/// AddToEPCMultiplier(1) twice moves 1 to 3.
	/// </summary>
	public void IncreaseInAppEPCMultiplier(float bonus)
	{
		energyPerClickInAppBonus *= bonus;
	}
    #endregion

    #region EpS

    /// <summary>
    /// Buildings is replaced outright, unlike the other per-second parts, which accumulate.
    /// </summary>
    public void UpdatePeriodicEnergyBonus_Buildings (float bonus){
		periodicEnergyBonus_Buildings = bonus;
        NotifyEPSObservers();
	}
    
	public void AddPeriodicEnergyBonus_Passive(float bonus) {
		periodicEnergyBonus_Passive += bonus;
        NotifyEPSObservers();
    }

    public void AddPeriodicEnergyBonus_Enhancements(float bonus)
    {
        periodicEnergyBonus_Enhancements += bonus;
        NotifyEPSObservers();
    }

    public void AddPeriodicEnergyBonus_FinalAdditive(float bonus) {
		periodicEnergyBonus_FinalAdditive += bonus;

        // This part alone is saved as soon as it changes, in addition to the periodic saves.
        Singleton<PlayerData>.Instance.SaveEnergyPerSecondFinalAdditive(periodicEnergyBonus_FinalAdditive, true);

		NotifyEPSObservers();
	}

    public void AddToEPSMultiplier (float bonus){
        periodicEnergyBonus_Multiplier += bonus;
        NotifyEPSObservers();
    }

    public void AddToOverallEPSMultiplier(float bonus)
    {
        periodicEnergyBonus_OverallMultiplier += bonus;
        NotifyEPSObservers();
    }

	public void IncreaseInAppEPSMultiplier(float bonus)
	{
		periodicEnergyBonus_InAppMultiplier *= bonus;
        NotifyEPSObservers();
    }
    #endregion
    #endregion

    public void ForceSaveEnergy()
    {
        Singleton<PlayerData>.Instance.SaveEnergyLevel(energyLevel, true);
        Singleton<PlayerData>.Instance.SaveEnergyPerSecondPassive(periodicEnergyBonus_Passive, true);
        Singleton<PlayerData>.Instance.SaveEnergyPerSecondFinalAdditive(periodicEnergyBonus_FinalAdditive, true);
    }

    private void OnApplicationQuit()
    {
        ForceSaveEnergy();
    }

    private void OnApplicationPause(bool pause)
    {
        // Saving only after initialization keeps a pause that comes before loading from writing
        // the zero defaults over the stored values.
        if (pause && IsInited)
        {
            ForceSaveEnergy();
        }
    }

    private void SaveEnergyCallback()
    {
        Singleton<PlayerData>.Instance.SaveEnergyLevel(energyLevel, false);
        Singleton<PlayerData>.Instance.SaveEnergyPerSecondPassive(periodicEnergyBonus_Passive, false);
        Singleton<PlayerData>.Instance.SaveEnergyPerSecondFinalAdditive(periodicEnergyBonus_FinalAdditive, true);
    }
}
