/*
 * Tracks the energy level through an energy observer. Progress is the reported level minus
 * startingEnergyLevel. That value stays 0 unless a subclass sets it. The subscription is skipped
 * for an already completed host, and the periodic tick removes the observer once the host
 * completes. Its virtual members let subclasses change how notifications become progress.
 */
using UnityEngine;

public class Achievement_Energy : IAchievementStrategy, IEnergyListener {
	

	protected float startingEnergyLevel;
	
	private bool isListening = false;
	
	
	protected Achievement host;
	protected AchievementProgressSetter SetHostProgress;
	
	
	
	public virtual void Initialize(Achievement a, AchievementProgressSetter aps) {
		
		host = a;
		SetHostProgress = aps;
		
		if(!host.Completed)
			Subscribe();
		
	}

	public void Subscribe () {
		Singleton<EnergyManager>.Instance.AcceptEnergyObserver(this);
		isListening = true;
	}
	
	/// <summary>
	/// A level of 1200 with a starting level of 200 gives progress 200... no: it gives progress
	/// 1000.
	/// </summary>
	public virtual void Notify(float energyLevel) {
		SetHostProgress.Invoke(energyLevel - startingEnergyLevel);
	}
	
	public void AttemptUnsubscribe() {
		if(host.IsComplete() && isListening) {
			isListening = false;
			Singleton<EnergyManager>.Instance.RemoveEnergyObserver(this);
		}
	}
	
	
	public virtual void ExecutePeriodic() {
		AttemptUnsubscribe();
	}
	
	
	
	
	/// <summary>
	/// Unlike the other energy descriptions, the two-line form puts the break after the number.
	/// </summary>
	public virtual string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		string s;
			if(twoLiner)
				s = string.Format("Reach {0}\n" , CustomFormatter.getFormattedFloat(criterion));
			else
				s = string.Format("Reach {0}" , CustomFormatter.getFormattedFloat(criterion));
		
		if(requireFull)
			s +=" energy";
		
		return s;
	}
	
}
