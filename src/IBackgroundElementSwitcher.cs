/// <summary>
/// Changes background state, either to a given ushort or the next.
/// </summary>
public interface IBackgroundElementSwitcher {
	void Switch(ushort state);
	void SwitchToNext();
}
