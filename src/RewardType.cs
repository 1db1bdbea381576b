/// <summary>
/// Reward categories: energy, EPS, or anything other.
/// </summary>
public enum RewardType {
	Energy,
	EPS,
	Other
}
