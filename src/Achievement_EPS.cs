/*
 * Tracks energy per second. Unless the host is already complete, it registers as an EPS observer
 * with the energy manager, and each notification sets the host's progress to the reported value
 * rather than adding to it. On each periodic tick it removes itself once the host is complete.
 */
using UnityEngine;

public class Achievement_EPS : IAchievementStrategy, IEnergyListener {
	
	
	private bool isListening = false;
	
	
	private Achievement host;
	private AchievementProgressSetter SetHostProgress;
	
	
	
	public void Initialize(Achievement a, AchievementProgressSetter aps) {
		
		host = a;
		SetHostProgress = aps;
		
		if(!host.Completed)
			Subscribe();
		
	}

	public void Subscribe () {
		Singleton<EnergyManager>.Instance.AcceptEPSObserver(this);
		isListening = true;
	}
	
	public virtual void Notify(float energyLevel) {
		SetHostProgress.Invoke(energyLevel);
	}
	
	/// <summary>
	/// isListening keeps the observer from being removed twice. It also stops removal of an
	/// observer that never subscribed because the host was already complete.
	/// </summary>
	public void AttemptUnsubscribe() {
		if(host.IsComplete() && isListening) {
			isListening = false;
			Singleton<EnergyManager>.Instance.RemoveEPSObserver(this);
		}
	}
	
	
	public void ExecutePeriodic() {
		AttemptUnsubscribe();
	}
	
	
	
	
	/// <summary>
	/// The two-line form breaks before the number. requireFull appends the unit.
	/// </summary>
	public string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		string s;
		
		if(twoLiner)
			s = string.Format("Reach \n{0}", CustomFormatter.getFormattedFloat(criterion));
		else
			s = string.Format("Reach {0}", CustomFormatter.getFormattedFloat(criterion));
		
		if(requireFull)
			s +=" energy per second";
		
		return s;
	}
	
}
