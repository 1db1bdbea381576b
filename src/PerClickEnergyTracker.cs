/*
 * Tracks energy from hamster clicks instead of timed ticks. Each click adds the current per-click
 * energy, which expires after `interval` seconds through the base class's sliding window and
 * scaling.
 */
using UnityEngine;

public class PerClickEnergyTracker : PassiveEnergyTracker {
		ClickListener cl;

		public override void StartRegistering() {
			if(isRegistering) return;
		
			startTime = Time.time;
			EnergyGenerated = 0f;
			cl = ScriptPool.GetHamsterCL();
			// Every click triggers CheckEL. StopRegistering removes this handler again using the
			// stored listener reference.
			cl.OnHamsterClickEvent += CheckEL;
			isRegistering = true;
		}

		protected override void CheckEL() {
			energyGenerated += Singleton<EnergyManager>.Instance.energyPerClick;
			valueExpirers.Add (StartCoroutine(ExpireValue(Singleton<EnergyManager>.Instance.energyPerClick)));
		}

		public override float StopRegistering() {
			if(!isRegistering) return LastRegisteredValue;
		
			LastRegisteredValue = EnergyGenerated;
			EnergyGenerated = 0f;
			foreach(Coroutine valueExpirer in valueExpirers) {		
				StopCoroutine(valueExpirer);
			}
			valueExpirers.Clear ();
			isRegistering = false;
			// Unsubscribing from the listener stored at start stops later clicks from adding
			// energy.
			cl.OnHamsterClickEvent -= CheckEL;
			return LastRegisteredValue;
		}
}
