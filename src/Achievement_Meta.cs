/*
 * Progress comes from a prerequisite passed to the constructor. Each OnStatusChanged raise adds
 * one to the host's progress. A null prerequisite means no subscription, and the host then never
 * progresses.
 */
using UnityEngine;

public class Achievement_Meta : IAchievementStrategy {
	
	private Achievement host;
	private AchievementProgressSetter SetHostProgress;


	private IPrerequisite achiCompletePrereq;

	public Achievement_Meta(IPrerequisite cp) {

		achiCompletePrereq = cp;
	}
	
	public void Initialize(Achievement a, AchievementProgressSetter aps) {
		host = a;
		SetHostProgress = aps;

		if(achiCompletePrereq!=null)
			achiCompletePrereq.OnStatusChanged += OnAchisComplete;
	}
	
	protected virtual void OnAchisComplete() {
		SetHostProgress(host.Progress+1);
	}
	
	
	public void ExecutePeriodic() {}
	/// <summary>
	/// The criterion is shown with no decimals. The two-line form breaks before the number.
	/// </summary>
	public string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		if(twoLiner)
			return string.Format("Complete \n{0} achievements", criterion.ToString("F0"));
		else
			return string.Format("Complete {0} achievements", criterion.ToString("F0"));
	}
}
