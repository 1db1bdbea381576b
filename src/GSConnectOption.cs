using UnityEngine;

/// <summary>
/// Game-services toggle: it connects or disconnects the game services and keeps the choice in
/// PlayerData, so the next start connects only if the player left it on.
/// </summary>
public class GSConnectOption : MonoBehaviour, IOption {
	public event OptionSwitchedEventHandler OptionSwitched;

	private bool connectionWanted;
	private UIButton onButton, offButton;

	public void Initialize() {
		connectionWanted = Singleton<PlayerData>.Instance.LoadConnectionStatus();
	}

	/// <summary>
	/// Of the on and off buttons, the one for the state already chosen is disabled.
	/// </summary>
	public void DisableRedundantButton(UIButton onButton, UIButton offButton) {
		this.onButton = onButton;
		this.offButton = offButton;
		RefreshButtons();
	}

	/// <summary>
	/// Connects at start when the player's choice is on.
	/// </summary>
	public void StartConnection() {
		if (connectionWanted) {
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
		}
	}

	public void SwitchOption() {
		SwitchOption(!connectionWanted);
	}

	public void SwitchOption(bool targetOption) {
		connectionWanted = targetOption;
		Singleton<PlayerData>.Instance.SaveConnectionStatus(targetOption);
		if (targetOption) {
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
		} else {
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Disconnect();
		}
		RefreshButtons();
		if (OptionSwitched != null)
			OptionSwitched();
	}

	public bool IsOptionOn() {
		return connectionWanted;
	}

	void RefreshButtons() {
		if (onButton != null) onButton.isEnabled = !connectionWanted;
		if (offButton != null) offButton.isEnabled = connectionWanted;
	}
}
