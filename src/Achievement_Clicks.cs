/*
 * Counts hamster clicks. Initialize finds the object tagged "HamsterCL" and subscribes to its
 * click event, and each click raises the host's progress by one. It needs that tagged object to
 * exist.
 */
using UnityEngine;

public class Achievement_Clicks : IAchievementStrategy {

	private ClickListener clickListener;

	private Achievement host;
	private AchievementProgressSetter SetHostProgress;
	
	public void Initialize(Achievement a, AchievementProgressSetter aps) {
		host = a;
		SetHostProgress = aps;
		
		clickListener = GameObject.FindGameObjectWithTag("HamsterCL").GetComponent<ClickListener>();
		clickListener.OnHamsterClickEvent += OnClick;
	}
	
	protected virtual void OnClick() {
		SetHostProgress.Invoke(host.Progress+1);
	}
	
	
	public void ExecutePeriodic() {}
	/// <summary>
	/// The criterion is shown with no decimals, so 100 becomes "Click the hamster 100 times". The
	/// two-line form breaks the line before the number.
	/// </summary>
	public string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		if(twoLiner)
			return string.Format("Click the hamster \n{0} times", criterion.ToString("F0"));
		else
			return string.Format("Click the hamster {0} times", criterion.ToString("F0"));
	}
}
