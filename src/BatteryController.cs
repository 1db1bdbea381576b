/*
 * Holds an energy store that fills itself each second up to a capacity, and keeps capacity, rate
 * and level in player data. Initialize must be called before use: it loads saved values, falling
 * back to defaults, and only finishes when the passed generator reports it is done. Listeners get
 * the fill fraction whenever capacity or level changes, and stored energy can be moved to the
 * energy manager in one step.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;

public class BatteryController : Singleton<BatteryController>, IEnergyListener{
	private const float baseCapacity = 30f; //how many energy BC can store
	/// <summary>
	/// Per second this is 60 / 3600, about 0.0167, so a default battery of 30 fills in 1800
	/// seconds.
	/// </summary>
	private const float baseHourlyRate = 60f; //how many energy BC gets every hour regardless of upgrades
	private const float epsFactor = 100f; 
	private const float epsUpdateFrequency = 3f;
	public static event Action OnInitializationComplete;
	public static event Action<float> OnFillPercentageChange;

	public BatteryUpgrade[] availableUpgrades;

	private BatteryUpgrade capacityUpgrade;
	private BatteryUpgrade chargeRateUpgrade;

	public bool blockUpdatingPassableValues;

	private OfflineEnergyGenerator initingOeg;

	private float capacityInner;
	public float Capacity{
		get{
			return capacityInner;
		}
		set {
			capacityInner = value;
			Singleton<PlayerData>.Instance.SaveBatteryCapacity (capacityInner, true);
			FireFillChangedEvent(CurrentFill);
		}
	}

	private float chargeRateInner;
	public float ChargeRate{
		get{
			return chargeRateInner;
		}
		set {
			chargeRateInner = value;
			Singleton<PlayerData>.Instance.SaveBatteryRate (chargeRateInner, true);
		}
	}

	private float currentAmountInner;
	public float CurrentAmount{
		get {
			return currentAmountInner;
		}
		private set {
			// Clamps at Capacity, so charging a full battery leaves it full.
			if (value > Capacity)
				value = Capacity;
			currentAmountInner = value;
			FireFillChangedEvent (CurrentFill);
		}
	}

	private bool isInited = false;
	public bool IsInited{
		get {
			return isInited;
		}
		private set {
			isInited = value;
		}
	}

	public float FillDuration{
		get{
			return Capacity / ChargeRate;
		}
	}

	public float CurrentFill{
		get{
			return CurrentAmount / Capacity;
		}
	}

	private float lastSave = -1f;

	public void Charge(float amount){
		CurrentAmount += amount;
	}

	public void Initialize(OfflineEnergyGenerator initingOeg){ //used instead of void Start() function because of potential order of execution issues (BatteryController.Start() could be called before PlayerData.Start())
		BecomeNewInstance (this);
		StartCoroutine (AutoCharge ());
		
		// Loaded values go to the backing fields directly so they are not saved back; only
		// defaults pass through the saving setters.
		capacityInner = Singleton<PlayerData>.Instance.LoadBatteryCapacity ();
		if (capacityInner <= 0f) 
			Capacity = BatteryController.baseCapacity;

		// Set after capacity so the clamp uses the loaded capacity.
		CurrentAmount = Singleton<PlayerData>.Instance.LoadBatteryChargeLevel ();

		chargeRateInner = Singleton<PlayerData>.Instance.LoadBatteryRate ();
		if (chargeRateInner <= 0f)
			ChargeRate = BatteryController.baseHourlyRate / 3600f;

		Subscribe ();

		this.initingOeg = initingOeg;
		initingOeg.OnInitializationFinished += FireInitCompleteEvent;
	}

	public void SetUpUpgrades(BatteryUpgrade[] avup){
		if (avup == null) 
			return;

		availableUpgrades = avup;

		// First throws if the list holds no upgrade of that type.
		capacityUpgrade = availableUpgrades.Where (x => x.type == BatteryUpgrade.UpgradeType.Capacity).First ();
		chargeRateUpgrade = availableUpgrades.Where (x => x.type == BatteryUpgrade.UpgradeType.Rate).First ();
	}

	void FireInitCompleteEvent(){
		IsInited = true;
		// Unsubscribes so completion fires only once.
		initingOeg.OnInitializationFinished -= FireInitCompleteEvent;
		if (OnInitializationComplete != null)
			OnInitializationComplete ();
	}

	public void UseStoredEnergy(){
		// Moves the whole stored amount at once, then empties the battery.
		Singleton<EnergyManager>.Instance.AddEnergy (CurrentAmount);
		CurrentAmount = 0f;
		Singleton<PlayerData>.Instance.UpdatePassableValues ();
	}

	IEnumerator AutoCharge(){
		while (true) {
			Charge (ChargeRate);
			yield return new WaitForSeconds (1f);
		}
	}

	void SaveBatteryStatus(){
		Singleton<PlayerData>.Instance.SaveBatteryChargeLevel (CurrentAmount, false);
	}

	void OnApplicationQuit(){
		Singleton<PlayerData>.Instance.SaveBatteryChargeLevel (CurrentAmount, true);
	}

	void OnApplicationPause(bool pause){
		if (pause && IsInited)
			Singleton<PlayerData>.Instance.SaveBatteryChargeLevel (CurrentAmount, true);
	}

	void Update(){
	}

	#region IEnergyListener implementation
	public void Notify (float energyLevel){
		// Throttled to one update per 3 seconds of game time. Because lastSave starts at -1, the
		// first update can happen only once Time.time reaches 2.
		if (Time.time - lastSave >= epsUpdateFrequency && !blockUpdatingPassableValues){
			lastSave = Time.time;
			Singleton<PlayerData>.Instance.UpdatePassableValues ();
		}
	}
	
	public void Subscribe (){
		Singleton<EnergyManager>.Instance.AcceptEPSObserver (this);
	}
	#endregion

	static void FireFillChangedEvent(float amount){
		if (OnFillPercentageChange != null)
			OnFillPercentageChange (amount);
	}
}
