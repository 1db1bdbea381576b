/// <summary>
/// Switches an option, exposes a bool-state event, and accepts observers.
/// </summary>
public interface IOptionController {

	event OptionSwitched OnOptionSwitched;
    
	void SwitchOption();

    void Subscribe(IOptionObserver obs);
}
