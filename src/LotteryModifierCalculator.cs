/// <summary>
/// Scales lottery prizes. The modifier lives only for the session: a frozen read gives the last one
/// calculated, 1 before any.
/// </summary>
public class LotteryModifierCalculator : ModifierCalculator<LotteryModifierCalculator>
{
	float lastModifier = 1f;

	protected override float LoadModifier()
	{
		return lastModifier;
	}

	protected override void SaveModifier(float mod)
	{
		lastModifier = mod;
	}

	/// <summary>
	/// Called when the lottery starts: the trackers now run, and the modifier follows them.
	/// </summary>
	public void WarmUp()
	{
		DoNotRecalculateModifier(false);
	}

	public float GetModifier()
	{
		return modifier;
	}
}
