/// <summary>
/// Receives energy levels through Notify and has Subscribe to register itself.
/// </summary>
public interface IEnergyListener {
	void Notify(float energyLevel);
	void Subscribe();
}
