using UnityEngine;

/// <summary>
/// Shows a message with an OK button. Closing destroys the popup through the asset loader that
/// keeps it: the passive-energy reward popup or the plain message popup.
/// </summary>
public class MessagePopupController : PopupController
{
	public UILabel messageLabel;
	public bool isPassiveEnergyReward;

	public void ShowMessage(string message)
	{
		messageLabel.text = message;
		Open();
	}

	protected override void Close()
	{
		base.Close();
		if (isPassiveEnergyReward)
		{
			assetLoader.DestroyPassiveEnergyRewardPopUp();
		}
		else
		{
			assetLoader.DestroyMessagePopup();
		}
	}

	public void HandleOkButtonClick()
	{
		SoundSetting.Instance.PlaySound(buttonClickSound);
		Close();
	}

	public override bool ForceClose()
	{
		Close();
		return true;
	}
}
