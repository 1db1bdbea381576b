using UnityEngine;

/// <summary>
/// Tells the player that no ad could be had; its OK button closes it, and closing destroys it.
/// </summary>
public class NoInternetPopupController : PopupController
{
	protected override void Close()
	{
		base.Close();
		assetLoader.DestroyNoInternetPopup();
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
