/// <summary>
/// Scales task rewards; the modifier is kept in PlayerData so a task keeps its reward across
/// restarts.
/// </summary>
public class TaskModifierCalculator : ModifierCalculator<TaskModifierCalculator>
{
	protected override float LoadModifier()
	{
		return Singleton<PlayerData>.Instance.LoadCurrentTaskRewardModifier();
	}

	protected override void SaveModifier(float mod)
	{
		Singleton<PlayerData>.Instance.SaveCurrentTaskRewardModifier(mod, true);
	}
}
