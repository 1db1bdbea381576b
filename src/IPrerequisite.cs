/// <summary>
/// Prerequisite that is also an enhancement host, with identifier, met check and status event.
/// </summary>
public interface IPrerequisite : IEnhancementHost {
	event PrerequisiteStatusChangedEventHandler OnStatusChanged;
	
	bool IsMet();
	string GetIdentifier();
}
