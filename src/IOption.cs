/// <summary>
/// Toggleable option that raises OptionSwitched and reports its current state.
/// </summary>
public interface IOption {
	event OptionSwitchedEventHandler OptionSwitched;

    void SwitchOption();
    void SwitchOption(bool targetOption);

    bool IsOptionOn();
}
