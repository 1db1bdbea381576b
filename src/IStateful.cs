/// <summary>
/// Base contract for anything that can report whether it is active.
/// </summary>
public interface IStateful {
	bool IsActive();
}
