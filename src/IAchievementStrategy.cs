/// <summary>
/// Achievement behavior: set up with a progress callback, run periodically, describes criteria.
/// </summary>
public interface IAchievementStrategy {
	void Initialize(Achievement achi, AchievementProgressSetter apSetter);

	void ExecutePeriodic();

	string GetDescription(float criterion, bool twoLiner, bool requireFull = false);

}
