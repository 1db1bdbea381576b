/// <summary>
/// Notifications toggle backed by the LocalNotificationController, which keeps the permission.
/// </summary>
public class NotificationsOption : IOption {
		public event OptionSwitchedEventHandler OptionSwitched;

		/// <summary>
		/// Nothing is stored here, so IsOptionOn always reads the controller's current
		/// AllowNotifications value.
		/// </summary>
		private LocalNotificationController controller;

		public NotificationsOption(LocalNotificationController controller) {
			this.controller = controller;
		}

		public void SwitchOption() {
			// Flips the controller's value, for example true to false, through the overload so
			// that listeners are told.
			SwitchOption(!controller.AllowNotifications);
		}

		public void SwitchOption(bool targetOption) {
			controller.AllowNotifications = targetOption;
			// Listeners are told even when the target equals the value already held.
			if(OptionSwitched != null)
				OptionSwitched();
		}

		public bool IsOptionOn() {
			return controller.AllowNotifications;
		}
}
