/// <summary>
/// Receives each newly created menu bar button passed to it.
/// </summary>
public interface IMenuBarListener {
	void NotifyOfCreation(MenuBarButton newButton);
}
