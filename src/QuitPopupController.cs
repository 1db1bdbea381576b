/*
 * Quit confirmation popup. Yes blocks both buttons, asks the timekeeper to save a log-off time and
 * waits for its TimeUpdated event before quitting. No closes the popup, and closing also destroys
 * the quit screen through the asset loader.
 */
using UnityEngine;

public class QuitPopupController : PopupController
{
	bool attemptingToSave;
	bool blockButtons;
	
	
	public override void Open()
	{
		base.Open();
	}
	
	
	
	protected override void Close()
	{
		base.Close();
		assetLoader.DestroyQuitScreen();
	}
	
	
	
	public void HandleYesButtonClick ()
	{
		if (blockButtons)
			return;
		
		SoundSetting.Instance.PlaySound(buttonClickSound);
		StartCoroutine(quitCR());
	}
	
	System.Collections.IEnumerator quitCR ()
	{
		blockButtons = true;
		bool isSaveSuccessful = false;
		attemptingToSave = true;
		Timekeeper.Instance.TimeUpdated += OnGotTime;
		Timekeeper.Instance.SaveLogOffTime();
		// Polls five times at half-second steps, about 2.5 seconds in all; if the time was never
		// reported, a default log-off value is saved instead.
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.5f);
			if (!attemptingToSave)
			{
				isSaveSuccessful = true;
				break;
			}
		}
		
		if (!isSaveSuccessful)
		{
			Timekeeper.Instance.SaveLogOffTimeAsDefaultValue();
		}
		
		Application.Quit();
		blockButtons = false;
		Close();
	}
	
	void OnGotTime (object sender, System.EventArgs e)
	{
		attemptingToSave = false;
		// Unsubscribes itself so the handler runs once per quit attempt.
		Timekeeper.Instance.TimeUpdated -= OnGotTime;
	}
	
	public void HandleNoButtonClick ()
	{
		if (blockButtons)
			return;
		
		SoundSetting.Instance.PlaySound(buttonClickSound);
		Close();
	}
	
	/// <summary>
	/// Always reports closed, so Escape closes this popup rather than reopening it; while Yes waits
	/// to quit, Escape leaves it open.
	/// </summary>
	public override bool ForceClose()
	{
		if (blockButtons)
			return true;
		Close();
		return true;
	}
}
