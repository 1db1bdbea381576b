/*
 * Counts lottery wins. Initialize subscribes to the prize-claimed event of the pooled lottery
 * window access, and each claim with a prize above zero raises the host's progress by one. Claims
 * of zero are ignored.
 */
using UnityEngine;

public class Achievement_Lottery : IAchievementStrategy {

	private LotteryWindow lw;

	private Achievement host;
	private AchievementProgressSetter SetHostProgress;
	
	public void Initialize(Achievement a, AchievementProgressSetter aps) {
		host = a;
		SetHostProgress = aps;

		ScriptPool.GetInstance().lotteryWindowAccess.OnPrizeClaimed += OnLotteryFinished;
	}

	protected virtual void OnLotteryFinished(float prize) {
		if(prize>0f)
			SetHostProgress(host.Progress+1);
	}
	
	
	public void ExecutePeriodic() {}
	
	/// <summary>
	/// Gives the same text as the single-line form of the three-argument overload.
	/// </summary>
	public string GetDescription(float criterion) {
		return string.Format("Win {0} lotteries", criterion.ToString("F0"));
	}
	
	public string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		if(twoLiner)
			return string.Format("Win \n{0} lotteries", criterion.ToString("F0"));
		else
			return string.Format("Win {0} lotteries", criterion.ToString("F0"));
	}
}
