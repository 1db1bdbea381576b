/// <summary>
/// Single entry point that activates the user interface.
/// </summary>
public interface IMenuManager {
	void ActivateUI();
}
