/// <summary>
/// Coordinates menu bar buttons: registers them, relays notifications between them, subscribes
/// handlers to all-active or all-inactive events, and reports when none is active.
/// </summary>
public interface IMenuBarButtonMediator {
	void DisableAll();
	void NotifyOthers(MenuBarButton menBar, MenuBarButton.NotificationFormat notifyMethod);
	void SubscribeForAllButtonsActiveEvent(MenuBarButton.ToggleActiveEventHandler handler);
	void SubscribeForAllButtonsInactiveEvent(MenuBarButton.ToggleInactiveEventHandler handler);
	void Register(MenuBarButton button);
	void AnnounceStateChange (bool turnedActive);
	bool NoMenuButtonActive();
}
