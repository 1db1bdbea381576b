/// <summary>
/// Option switch delegates, one carrying the new bool state, one without.
/// </summary>
public delegate void OptionSwitched(bool state);
public delegate void OptionSwitchedEventHandler();
