/// <summary>
/// Data bundle passed to an enhancement, carrying one upgrade reference.
/// </summary>
public struct IEnhancementDataPackage {
	public Upgrade upgrade;
}
