/*
 * Measures energy gained over a sliding window of `interval` seconds. While registering, CheckEL
 * runs once a second, adds the current periodic bonus, and starts a coroutine that subtracts that
 * same amount after `interval` seconds. The running sum therefore covers only recent gains.
 * StopRegistering stores the final reading in LastRegisteredValue and cancels pending expiries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PassiveEnergyTracker : MonoBehaviour {
	protected const float roundThreshold = 0.001f;
		
	public float interval;
	protected bool isRegistering;
	protected List <Coroutine> valueExpirers = new List<Coroutine>();

	protected float energyGenerated;
	public float EnergyGenerated {
		get {
			// Values at or below the threshold, including small negatives left by float
			// subtraction, are snapped to zero.
			if(energyGenerated <= roundThreshold) {
				energyGenerated = 0f;
			}
			// The first second reads 0. Until a full interval has passed, the partial sum is
			// scaled to a full interval: with interval 10, 4 seconds elapsed and 2 gathered, the
			// result is 2 × 10 / 4 = 5.
			return isRegistering ? (Time.time - startTime <= 1 ? 0 : (Time.time - startTime > interval ? energyGenerated : energyGenerated * (interval/(Time.time - startTime)))) : LastRegisteredValue; // Nem jelenít meg nem valós értéket. Így nem lesz "villogás" pl.
		}
		protected set {
			energyGenerated = value;
		}
	}

	public float LastRegisteredValue {get; protected set;}
	protected float startTime;
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual void StartRegistering() {
		if(isRegistering) return;
			
		startTime = Time.time;
		EnergyGenerated = 0;
		// The first tick comes one second after start, which matches the zero shown during the
		// first second.
		InvokeRepeating ("CheckEL", 1, 1);
		isRegistering = true;
	}

	public virtual float StopRegistering() {
		if(!isRegistering) return LastRegisteredValue;

		// This is read before isRegistering is cleared, so the stored value is the scaled reading,
		// not the raw sum.
		LastRegisteredValue = EnergyGenerated;
		EnergyGenerated = 0;
		CancelInvoke ("CheckEL");
		// Stopping the pending expiries keeps them from subtracting from the reset total.
		foreach(Coroutine valueExpirer in valueExpirers) {		
			StopCoroutine(valueExpirer);
		}
		valueExpirers.Clear ();
		isRegistering = false;
		return LastRegisteredValue;
	}

	public virtual void Restart() {
		// Has no effect when the tracker is not registering.
		if(isRegistering) {
			StopRegistering();
			StartRegistering();
		}
	}
		
	protected virtual void CheckEL() {
		energyGenerated += Singleton<EnergyManager>.Instance.PeriodicEnergyBonus;
		valueExpirers.Add (StartCoroutine(ExpireValue(Singleton<EnergyManager>.Instance.PeriodicEnergyBonus)));
	}
		
	protected virtual IEnumerator ExpireValue(float evalue) {
		yield return new WaitForSeconds(interval);
		energyGenerated -= evalue;
	}
}
