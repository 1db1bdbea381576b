/*
 * Rating prompt whose show flag is static, cached from PlayerData on first read and saved back on
 * every assignment. AttemptToShow opens the popup only while the flag is true and the caller's
 * count has reached showFrequency. OK and No turn the flag off, while Later and Close keep it on.
 */
using UnityEngine;

public class RatePopupController : PopupController
{
	public int showFrequency = 7;
	public static event System.EventHandler OpenRateInMarket;
	
	static bool shouldShowIsSynced;
	
	
	private static bool shouldShowInner = true;
	public static bool ShouldShow
	{
		get
		{
			if (!shouldShowIsSynced)
			{
				// Loaded once; later reads return the cached value until the setter changes it.
				shouldShowInner =  PlayerData.Instance.LoadRatingStatus();
				shouldShowIsSynced = true;
			}
			return shouldShowInner;
		}
		private set
		{
			shouldShowInner = value;
			PlayerData.Instance.SaveRatingStatus(value, true);
		}
	}
	
	private static void FireRateOpenEvent()
	{
		if (OpenRateInMarket != null)
		{
			OpenRateInMarket(null, System.EventArgs.Empty);
		}
	}
	
	bool isInited;
	
	protected override void Awake ()
	{
		base.Awake();
	}
	
	public void Initialize ()
	{
		if (!isInited)
		{
			// Writes the loaded value straight back, which also saves it.
			ShouldShow = PlayerData.Instance.LoadRatingStatus();
			shouldShowIsSynced = true;
			isInited = true;
		}
	}
	
	public void HandleOkButton()
	{
		Close();
		ShowPopup();
		SoundSetting.Instance.PlaySound(buttonClickSound);
		
		ShouldShow = false;
	}
	
	public void HandleNoButton()
	{
		Close();
		SoundSetting.Instance.PlaySound(buttonClickSound);
		
		ShouldShow = false;
	}
	
	public void HandleLaterButton()
	{
		Close();
		SoundSetting.Instance.PlaySound(buttonClickSound);
		ShouldShow =  true;
	}
	
	public void HandleCloseButton()
	{
		HandleLaterButton();
	}
	
	public bool AttemptToShow(int attempts)
	{
		this.Initialize();
		if (!ShouldShow)
			return false;
		
		// With the default of 7, counts of 7 or more open the popup and lower counts return false.
		if (attempts >= showFrequency)
		{
			Open();
			return true;
		}
		return false;
	}
	
	public void ShowPopup()
	{
		Debug.Log("Rate us?");
	}
	
	protected override void Close()
	{
		base.Close();
		assetLoader.DestroyRateScreen();
	}
	
	public override bool ForceClose()
	{
		Close();
		return true;
	}
}
