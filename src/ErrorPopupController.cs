/*
 * Popup that shows an error message and destroys itself a fixed delay after it closes. Close
 * records the time and hooks a per-frame check into CoroutineServices, and once destructionDelay
 * seconds have passed that check unhooks itself and asks the asset loader to destroy the popup.
 */
using System;
using UnityEngine;

using GameTroopers;

public class ErrorPopupController : PopupController {
	public UILabel messageLabel;
	public UILabel okButtonLabel;

	public UIButton okButtonBtn;
	public GameObject okButton;
	public GameObject closeButton;

	public Vector3 baseButtonPositioning = new Vector3(228, -167, 0);

	private bool wasActive;
	public string telvivia_url = "https://www.telvivia.com";

	private int lastAction = -1;
	public float destructionDelay = 5.0f;
	private float closeTime = -1f;

	public static event EventHandler OpenInMarket;
	
	public override bool ForceClose () {
		Close();
		return true;
	}
	
	public override void Open () {
		// Resetting to -1 stops a pending destruction check from firing while the popup is open
		// again.
		closeTime = -1f;
		base.Open();
	}
	
	protected override void Close () {
		base.Close();
		closeTime = Time.time;
		
		// The popup polls each frame through a shared update event instead of running its own
		// timer.
		Singleton<CoroutineServices>.Instance.OnUpdate += CheckForDestruction;
	}

	public void DestroyPopup()
	{
		Close();
	}

	void ShowGamePage() {
	}
	
	
	
	private static void FireMarketOpenEvent() {
		if(OpenInMarket != null)
			OpenInMarket(null, EventArgs.Empty);
	}
	
	private void CheckForDestruction()
	{
		// The check is true only after Close has stored a time, e.g. closing at 10.0 with a 5.0
		// delay destroys the popup from time 15.0 on.
		if(closeTime > 0 && Time.time - closeTime >= destructionDelay)
		{
			Singleton<CoroutineServices>.Instance.OnUpdate -= CheckForDestruction;
			assetLoader.DestroyTelviViaErrorPopup();
		}
	}
}
