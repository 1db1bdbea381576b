/*
 * Menu bar button for the in-app purchase window. On activation, ForceInitInAppsUI runs the
 * InAppManager setup once per load; the window is then shown with destruction canceled and the
 * manager's grid refreshed. Deactivation hides the window and schedules destruction.
 * AttemptToDestroy unloads it and clears wasOpened, so setup runs again after the next load.
 */
using System;
using UnityEngine;

public class MenuBarInAppsButton : MenuBarButton
{
    public GUIAssetLoader assetLoader;

    private GameObject controlledWindowInner;

    private GameObject InAppWindow
    {
        get
        {
            if (controlledWindowInner == null)
            {
                controlledWindowInner = assetLoader.LoadInAppsWindow();
            }
            return controlledWindowInner;
        }
        set
        {
            controlledWindowInner = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (menuManagerObject != null)
        {
            manager = menuManagerObject.GetComponent<InAppManager>();
        }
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
        ForceInitInAppsUI();

        if (InAppWindow != null)
        {
            CancelDestruction();
            InAppWindow.SetActive(true);
            ((InAppManager)manager).RefreshGrid();
        }
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        if (InAppWindow != null)
        {
            RemoveInAppsUI();
        }
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyInAppsWindow();
        wasOpened = false;
    }

    public override void WarmUp()
    {
        // Only an already loaded window is toggled, so warm-up never loads one.
        if (controlledWindowInner != null)
        {
            controlledWindowInner.SetActive(true);
            controlledWindowInner.SetActive(false);
        }
    }

    public void ForceInitInAppsUI()
    {
        // Without a manager, wasOpened stays false and setup is retried on every call.
        if (!wasOpened)
        {
            if (manager != null)
            {
                manager.ActivateUI();
                // The window is hidden right after setup, so a call from outside OnActivation
                // leaves it loaded but not shown.
                InAppWindow.SetActive(false);
                wasOpened = true;
            }
        }
    }

    public void RemoveInAppsUI()
    {
        InitiateDestruction();
        InAppWindow.SetActive(false);
    }
}
