/*
 * Shows the battery window from the menu bar, loading it on first use and unloading it after
 * deactivation schedules destruction. While the window is open, the button's parent GameObject is
 * hidden, and closing restores it. The button itself is shown only while the mediator reports no
 * active windows.
 */
using System;
using UnityEngine;

public class MenuBarBatteryButton : MenuBarButton
{
    public GUIAssetLoader assetLoader;
    protected GameObject batteryWindowInner;

    protected GameObject BatteryWindow
    {
        get
        {
            if (batteryWindowInner == null)
            {
                batteryWindowInner = assetLoader.LoadBatteryWindow();
            }
            return batteryWindowInner;
        }
        set
        {
            batteryWindowInner = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        MenuBarButtonMediator.Instance.OnActiveWindowsStateChanged += HandleWindowsStatusChange;
    }

    protected override void OnNotifying(MenuBarButton reciever)
    {

    }

    protected override void AcceptNotification(MenuBarButton sender)
    {

    }

    protected override void OnThisButtonClicked()
    {
        
    }

    protected override void OnActivation(MenuBarButton sender, EventArgs e)
    {
        
        CancelDestruction();
        BatteryWindow.SetActive(true);
        this.transform.parent.gameObject.SetActive(false);    
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        if (BatteryWindow != null)
        {
            InitiateDestruction();
            BatteryWindow.SetActive(false);
        }

        this.transform.parent.gameObject.SetActive(true);
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyBatteryWindow();
        wasOpened = false;
    }

    /// <summary>
    /// No warm-up is done, because the window is loaded only on activation.
    /// </summary>
    public override void WarmUp() {}

	private void HandleWindowsStatusChange(int activeWindowCount)
	{
		// For example, a count of 1 hides the button, and a count of 0 shows it again.
		gameObject.SetActive(activeWindowCount <= 0);
	}
}
