/*
 * Counts the total energy gained over time. Each rise in the reported energy level is added to the
 * host's progress, and falls are ignored.
 */
using UnityEngine;

public class Achievement_EnergyCollected : Achievement_Energy {
	
	private float previousAmount;
	
	private bool recievedFirstNotification = false;
	
	/// <summary>
	/// The base call subscribes first. Progress is then seeded with the tracker's persisted total
	/// collected, so gains are added on top of it.
	/// </summary>
	public override void Initialize(Achievement a, AchievementProgressSetter aps) {
		base.Initialize(a, aps);
		
		SetHostProgress(ProgressTracker.Instance.TotalEnergyCollected);
		
		startingEnergyLevel = EnergyManager.Instance.CurrentEnergy;
	}

	/// <summary>
	/// previousAmount starts at 0. Take a first reading of 500: it is not added, otherwise the
	/// whole balance would count as a gain. Then 650 adds 150, and 600 adds nothing because the
	/// difference is -50. ProgressIsAddable is the left operand, so it runs on every call and
	/// always marks the first notification.
	/// </summary>
	public override void Notify(float energyLevel) {
		
		float previousAmountDif = energyLevel - previousAmount;
		
		if( ProgressIsAddable(energyLevel)  && previousAmountDif > 0f ) {
			SetHostProgress(host.Progress + previousAmountDif);
		}
		
		previousAmount = energyLevel;
	}

	private void DetermineNotificationStatus() {
		if(!recievedFirstNotification)
			this.recievedFirstNotification = true;
	}
	
	/// <summary>
	/// The first notification is addable only at level 0. Because the difference there is also 0,
	/// it still adds nothing.
	/// </summary>
	private bool ProgressIsAddable(float energyLevel) {
		bool addable = false;
		
		if(recievedFirstNotification)
			addable = true;
		
		if(!recievedFirstNotification && energyLevel == 0f)
			addable = true;
		
		DetermineNotificationStatus();
		return addable;
	}
	
	public override string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		string s;
		
		if(twoLiner)
			s = string.Format("Collect a total of \n{0}" , CustomFormatter.getFormattedFloat(criterion));
		else
			s = string.Format("Collect a total of {0}" , CustomFormatter.getFormattedFloat(criterion));
		
		if(requireFull)
			s +=" energy";
		
		return s;
	}
}
