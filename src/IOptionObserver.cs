/// <summary>
/// Observer given an initial bool state, then later state notifications.
/// </summary>
public interface IOptionObserver {
	void Initialize(bool whichState);
    void Notify(bool whichState);
}
