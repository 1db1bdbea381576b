/// <summary>
/// Change callback for task criteria, which update and format progress, describe targets, take
/// name, criterion and energy or EPS rewards at setup, and reset.
/// </summary>
public delegate void CriterionChangedEvent();

public interface ITaskCriterion {
	float UpdateProgress(float CurrentProgress);
	string GetProgressString(float progress);
	string GetDescriptionString(float criterion);
	
	void SetCriterionChangedHandler(CriterionChangedEvent cce);
	
	void Setup(string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0f);
	
	void Reset();
	
	void UnsetCriterionChangedHandler(CriterionChangedEvent cce);
}
