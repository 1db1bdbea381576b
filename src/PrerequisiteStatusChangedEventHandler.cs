/// <summary>
/// Parameterless callback raised when a prerequisite's status changes.
/// </summary>
public delegate void PrerequisiteStatusChangedEventHandler();
